using UnityEngine;

/// <summary>The message boxes that several scenes hold, built hidden as the editor left them.</summary>
public static class Wizards
{
	/// <summary>An Info_Wizard with its title, message and OK/Cancel buttons.</summary>
	public static Info_Wizard Info(string name, Transform parent)
	{
		var go = Build.Object(name, parent);
		go.SetActive(false);
		var wizard = go.AddComponent<Info_Wizard>();
		wizard.Title_sprite = Build.Sprite("Title_sprite", go.transform, "title_info");
		wizard.Message_text = Build.Label("Message_text", go.transform);
		wizard.Ok_btn = Build.Button("Ok_btn", go.transform);
		wizard.Ok_btn.transform.localPosition = new Vector3(-100, -100, 0);
		wizard.Cancel_btn = Build.Button("Cancel_btn", go.transform);
		wizard.Cancel_btn.transform.localPosition = new Vector3(100, -100, 0);
		return wizard;
	}

	/// <summary>A wizard whose message is its art, closed by its OK button.</summary>
	public static JS_UIControl Plain(string name, Transform parent, string spriteName)
	{
		var go = Build.Object(name, parent);
		go.SetActive(false);
		var wizard = go.AddComponent<JS_UIControl>();
		Build.Sprite("Title_sprite", go.transform, spriteName);
		Build.Button("Ok_btn", go.transform).RegButtonEvent(go, UIButtonMessage.Trigger.OnClick, "Close");
		return wizard;
	}
}
