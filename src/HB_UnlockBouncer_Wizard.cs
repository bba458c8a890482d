/*
 * Shows the image sprite for a Bouncer by looking up its name in CharacterSpriteLookupTable using
 * the enum value.
 */
using UnityEngine;

public class HB_UnlockBouncer_Wizard : JS_UIControl 
{
	public GameObject UnlockChar_sprite;

    [ContextMenu("TestDisplay")]
    private void TestDisplay()
    {
        DisplayBouncer(Bouncer.Daisy);
    }

    public void DisplayBouncer(Bouncer bouncer) 
    {
        Debug.Log("DisplayBouncer: " + bouncer);

        // The enum's integer value indexes the array directly, so it must fall within the table's
        // 13 entries.
        string spriteName = CharacterSpriteLookupTable.HeroImageSprite_Map[ (int) bouncer ];
        Debug.Log("DisplayBouncer - spriteName: " + spriteName);
        NGUI_Extension.SelectSpriteTexture(UnlockChar_sprite, spriteName, true);
    }
}
