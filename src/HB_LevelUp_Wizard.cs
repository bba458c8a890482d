/*
 * Fills the level-up panel's labels with the new level and the star and egg gains; the
 * context-menu entry displays fixed sample values.
 */
using UnityEngine;

public class HB_LevelUp_Wizard : JS_UIControl
{
	public GameObject LevelNumber_text;
	public GameObject StarIncrement_text;
	public GameObject EggIncrement_text;
	
	[ContextMenu("TextDisplay")]
	private void TextDisplay(){
		Display(89, 2,1000);
	}
	public void Display(int level, int starIncrement, int tokenIncrement){
		LevelNumber_text.SetLabel(level.ToString());
		StarIncrement_text.SetLabel("+"+ starIncrement.ToString());
		EggIncrement_text.SetLabel("+" + tokenIncrement.ToString());
	}
}
