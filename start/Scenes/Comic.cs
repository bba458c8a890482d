using UnityEngine;

/// <summary>The intro comic of a first run: its pages, built hidden, and the Next and Skip buttons.</summary>
public static partial class Scenes
{
	static void Comic()
	{
		var root = Build.Object("HB_Comic_UI");
		root.SetActive(false);
		var comic = root.AddComponent<HB_Comic_UI>();
		comic.ComicPages.Clear();
		for (int i = 1; i <= 10; i++)
		{
			var page = Build.Object("Page_" + i.ToString("d2"), root.transform);
			page.AddComponent<UITexture>().mainTexture = Build.Texture("comic_" + i.ToString("d2"));
			page.SetActive(false);
			comic.ComicPages.Add(page);
		}
		comic.Next_btn = Build.Button("Next_btn", root.transform);
		comic.Next_btn.transform.localPosition = new Vector3(400, -300, 0);
		comic.Skip_btn = Build.Button("Skip_btn", root.transform);
		comic.Skip_btn.transform.localPosition = new Vector3(400, 300, 0);
		root.SetActive(true);
	}
}
