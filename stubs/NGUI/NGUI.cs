// Stand-in for the NGUI widgets that the game's screens use (global namespace, as NGUI has them).
// Nothing is drawn: widgets keep what is set on them (a sprite's name, a label's text, a colour),
// UIGrid lays out its children, and UIButtonMessage sends its function when its button is clicked.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }
	public Color color = Color.white;
	public int depth;
	public Pivot pivot = Pivot.Center;
	public float alpha { get => color.a; set => color.a = value; }
	public virtual void MakePixelPerfect() { }
	public void MarkAsChanged() { }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	public float fillAmount = 1f;
}

public class UILabel : UIWidget
{
	public string text = "";
	public int lineWidth;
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
	public Vector2 clipSoftness;
	public void Refresh() { }
}

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "Unity Bug";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}
	public List<Sprite> spriteList = new List<Sprite>();
	public Material spriteMaterial;
	public Sprite GetSprite(string name) => spriteList.FirstOrDefault(s => s.name == name);
}

/// <summary>Lays its active children out in rows (sorted by name when asked).</summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }
	public Arrangement arrangement;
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
			t.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, depth)
				: new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
	void Start() { Reposition(); }
	void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }
}

public class UIButton : MonoBehaviour
{
	public Color hover, pressed, disabledColor;
	public GameObject tweenTarget;
	public bool isEnabled { get => collider == null || collider.enabled; set { if (collider != null) collider.enabled = value; } }
}

public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = new Vector3(1f, 0f, 0f);
	public void ResetPosition() { }
	public void MoveRelative(Vector3 relative)
	{
		transform.localPosition += relative;
		var panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipRange = new Vector4(panel.clipRange.x - relative.x, panel.clipRange.y - relative.y, panel.clipRange.z, panel.clipRange.w);
	}
}

public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
}

/// <summary>Sends functionName to its target (itself where none is set) when its button gets
/// the message that the trigger names, as NGUI does when its collider is clicked.</summary>
public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, OnDoubleClick }
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	void OnClick() { if (enabled && trigger == Trigger.OnClick) Send(); }
	void OnDoubleClick() { if (enabled && trigger == Trigger.OnDoubleClick) Send(); }
	void OnPress(bool isPressed)
	{
		if (enabled && (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease)) Send();
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		if (includeChildren)
			foreach (var t in target.GetComponentsInChildren<Transform>()) t.gameObject.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
