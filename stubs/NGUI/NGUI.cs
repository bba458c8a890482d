// Stand-in for the NGUI widgets that the game's screens use (global namespace, as NGUI has them).
// Nothing is drawn: widgets keep what is set on them (a sprite's name, a label's text, a colour),
// UIGrid lays out its children, and UIButtonMessage sends its function when its button is clicked.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UITexture : UIWidget
{
	public Material material;
	public Texture mainTexture { get => material?.mainTexture; set { material ??= new Material((Shader)null); material.mainTexture = value; } }
}

public class UIDrawCall
{
	public enum Clipping { None, HardClip, AlphaClip, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping;
	public Vector4 clipRange;
	public void Refresh() { }
}

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "Unity Bug";
	}
	public List<Sprite> spriteList = new List<Sprite>();
}

/// <summary>Lays its active children out in rows (sorted by name when asked).</summary>
public class UIGrid : MonoBehaviour
{
	public int maxPerLine;
	public float cellWidth = 200f, cellHeight = 200f;
	public bool sorted, hideInactive = true, repositionNow;

	public void Reposition()
	{
		var children = transform.Cast<Transform>().Where(t => !hideInactive || t.gameObject.activeSelf).ToList();
		if (sorted) children = children.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();
		int x = 0, y = 0;
		foreach (var t in children)
		{
			float depth = t.localPosition.z;
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, depth);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
	void Start() { Reposition(); }
	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }
}

public class UIButton : MonoBehaviour { }

public class UIDraggablePanel : MonoBehaviour { }

public class UIDragPanelContents : MonoBehaviour { }

/// <summary>Sends functionName to its target (itself where none is set) when its button gets
/// the message that the trigger names, as NGUI does when its collider is clicked.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick }
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		if (includeChildren)
			foreach (var t in target.GetComponentsInChildren<Transform>()) t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
