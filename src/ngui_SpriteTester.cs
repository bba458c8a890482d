/*
 * Editor helper for testing sprites: one context-menu entry applies spriteName to this object's
 * sprite, the other copies the current UISprite name back into the field.
 */
using UnityEngine;

public class ngui_SpriteTester : MonoBehaviour {
	public string spriteName = string.Empty;

	[ContextMenu("SetSpriteName")]
	private void SetSpriteName(){
		gameObject.SelectSpriteTexture(spriteName, false);
	}

	[ContextMenu("GetSpriteName")]
	private void GetSpriteName(){
		spriteName = gameObject.GetComponent<UISprite>().spriteName;
	}
	
}
