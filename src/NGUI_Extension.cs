/*
 * Adds extension methods on GameObject that find an NGUI component on the given object and change
 * it. They cover button message wiring, input blocking, panel refresh and state caching, sprite,
 * label and texture settings, and cloning items under a grid. Most return at once for a null
 * object and do nothing when the component is missing. CloneMoldUnderGrid relies on
 * RepositionSortedItemsUnderGrid to lay out its copies, and CacheDragPanelState pairs with
 * RecoverDragPanelState.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//
// NGUI Extension
// Description
// A. NGUI_Extension.cs : Extension method for NGUI, such as SetTexture, CloneMold..
//


public static class NGUI_Extension
{
    //Register Button Pressing Event
    public static void RegButtonEvent(this GameObject btn, GameObject target, UIButtonMessage.Trigger trigger, string functionName)
    {
        // Reuses an existing UIButtonMessage or adds one, so calling again rewires the same
        // component instead of stacking another.
        if (btn != null)
        {
            UIButtonMessage msgComp = btn.GetComponent<UIButtonMessage>();
            if (msgComp == null)
            {
                msgComp = btn.AddComponent<UIButtonMessage>();
            }

            msgComp.target = target;
            msgComp.functionName = functionName;
            msgComp.trigger = trigger;
        }
    }

    //轉換按鈕響應效果
    public static void SetBlockButtonEvent(this GameObject container, bool block)
    {
        // True disables the button's collider, the button message, the draggable panel, and the
        // drag contents with its collider; false enables them again. Only components on this
        // object are changed, not those on its children.
        if (container == null) return;

        //Collider
        UIButton btn = container.GetComponent<UIButton>();
        if (btn != null)
        {
            Collider boxComp = btn.GetComponent<Collider>();
            if (boxComp != null)
                boxComp.enabled = !block;
        }

        //UIButtonMessage
        UIButtonMessage btnMsg = container.GetComponent<UIButtonMessage>();
        if (btnMsg != null)
            btnMsg.enabled = !block;

        //UIDraggablePanel
        UIDraggablePanel dragPanel = container.GetComponent<UIDraggablePanel>();
        if (dragPanel != null)
            dragPanel.enabled = !block;

        //UIDraggablePanelContents
        UIDragPanelContents draggablePanelContent = container.GetComponent<UIDragPanelContents>();
        if (draggablePanelContent != null)
        {
            draggablePanelContent.enabled = !block;
            Collider collider = draggablePanelContent.GetComponent<Collider>();
            if (collider != null)
            {
                collider.enabled = !block;
            }
        }
    }

    //Reset Panel
    public static void RefreshPanel(this GameObject container)
    {
        if (container == null) return;

        UIPanel panel = container.GetComponent<UIPanel>();
        if (panel != null)
        {
            // Refresh is called directly, and an enabled panel is also switched off for one frame
            // by a coroutine running on the panel itself.
            panel.Refresh();
            //Switch the panel off for a single frame, then on again
            if (panel.enabled)
            {
                panel.StartCoroutine(panel.RefreshPanel_Co());
            }
        }
    }

    /// <summary>
    /// Disabling the panel component does not stop this coroutine, because Unity halts it only when
    /// the object is deactivated or destroyed.
    /// </summary>
    private static IEnumerator RefreshPanel_Co(this UIPanel panel)
    {
        panel.enabled = false;
        yield return null;
        panel.enabled = true;
    }

    public static void SetSpriteOnOff(this GameObject container, bool onOff)
    {
        if (container == null) return;

        UISprite spr = container.GetComponent<UISprite>();
        if (spr != null)
        {
            // Toggles only the sprite component; the object itself stays active.
            spr.enabled = onOff;
        }
    }

    public static void SetSpriteColorTint(this GameObject container, Color color)
    {
        if (container == null) return;

        UISprite spr = container.GetComponent<UISprite>();
        if (spr != null)
        {
            spr.color = color;
        }
    }

    public static void SetLabel(this GameObject container, string text)
    {
        if (container == null) return;

        UILabel lab = container.GetComponent<UILabel>();
        if (lab != null)
        {
            lab.text = text;
        }
    }

    public static void SelectSpriteTexture(this GameObject container, string name, bool makePixlPerfect)
    {
        if (container == null) return;

        UISprite spr = container.GetComponent<UISprite>();
        if (spr != null)
        {
            spr.spriteName = name;
            // MakePixelPerfect resizes the widget to match the pixel size of the newly chosen
            // sprite.
            if (makePixlPerfect)
                spr.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Defaults to making the sprite pixel perfect.
    /// </summary>
    public static void SelectSpriteTexture(this GameObject container, string name)
    {
        SelectSpriteTexture(container, name, true);
    }

    public static void SelectSpriteTexture(this GameObject container, GameObject[] atlasCollection, string name)
    {
        SelectSpriteTexture(container, atlasCollection, name, true);
    }

    public static void SelectSpriteTexture(this GameObject container, GameObject[] atlasCollection, string name, bool makePixlPerfect)
    {
        if (container == null) return;

        UISprite spr = container.GetComponent<UISprite>();
        if (spr != null)
        {
            // The loop does not stop at the first match, so the last atlas in the array that holds
            // the name wins. If none holds it, the sprite keeps its current atlas and still gets
            // the new name.
            foreach (GameObject atlasContainer in atlasCollection)
            {
                if (atlasContainer.IsAtlasContainsSprite(name))
                {
                    spr.atlas = atlasContainer.GetComponent<UIAtlas>();
                }
            }
            spr.spriteName = name;
            if (makePixlPerfect)
                spr.MakePixelPerfect();
        }
    }

    public static bool IsAtlasContainsSprite(this GameObject container, string name)
    {
        if (container == null)
            return false;

        UIAtlas atlas = container.GetComponent<UIAtlas>();
        if (atlas != null)
        {
            // Compares sprite names exactly; an object without a UIAtlas counts as not containing
            // the sprite.
            foreach (UIAtlas.Sprite sprite in atlas.spriteList)
            {
                if (sprite.name == name)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Applies the same depth to a sprite and a label when both are on the object.
    /// </summary>
    public static void SetDepth(this GameObject container, int depth)
    {
        UISprite spr = container.GetComponent<UISprite>();
        if (spr != null)
            spr.depth = depth;

        UILabel lbl = container.GetComponent<UILabel>();
        if (lbl != null)
            lbl.depth = depth;
    }

    //Set Texture
    public static void SetTexture(this GameObject container, Texture2D texture, string shader)
    {
        if (container == null) return;

        UITexture targetTexture = container.GetComponent<UITexture>();
        Texture2D originTexture = null;

        if (targetTexture != null)
        {
            if (targetTexture.material != null)
            {
                originTexture = targetTexture.material.mainTexture as Texture2D;
                // Returns early when the texture is already on the material, so repeated calls
                // with the same texture build no new material.
                if (originTexture == texture)
                {
                    return;
                }
            }

            // Otherwise a new material is made from the named shader each time, replacing the
            // previous material instead of editing it.
            Material newMat = new Material(Shader.Find(shader)); //--指定圖片((Transparent Colored))
            newMat.mainTexture = texture; //--指定材質
            targetTexture.material = newMat;
        }
    }

    //Reposition Grid Item sorted by name
    public static void RepositionSortedItemsUnderGrid(this GameObject container)
    {
        if (container == null) return;

        UIGrid grid = container.GetComponent<UIGrid>();
        if (grid != null)
        {
            // Sorting is switched on before the reposition is requested, so that layout uses the
            // sorted order.
            grid.sorted = true;
            grid.repositionNow = true;
        }
    }

    //Clone Mold
    public static List<GameObject> CloneMoldUnderGrid(this GameObject mold, int copy)
    {
        // The mold's parent must carry a UIGrid; otherwise null is returned and nothing is cloned.
        if (mold == null) return null;

        UIGrid grid = mold.transform.parent.GetComponent<UIGrid>();
        if (grid == null) return null;

        // The mold is hidden so that only the copies show in the grid. Instantiate copies that
        // inactive state, which is why each copy is activated below.
        mold.SetActive(false);

        List<GameObject> rs = new List<GameObject>();

        for (int i = 0; i < copy; i++)
        {
            GameObject itemObj = Object.Instantiate(mold, mold.transform.position, mold.transform.rotation) as GameObject;
            // Names use the text before the first underscore plus a two-digit index. A mold named
            // Item_Mold with copy 3 gives Item_00, Item_01 and Item_02, while index 100 gives
            // three digits.
            itemObj.name = mold.name.Split(new string[] { "_" }, System.StringSplitOptions.RemoveEmptyEntries)[0] + "_" + i.ToString("d2");
            // Setting the parent this way keeps the world transform, so local scale and rotation
            // are copied from the mold afterwards.
            itemObj.transform.parent = mold.transform.parent;
            itemObj.transform.localScale = mold.transform.localScale;
            itemObj.transform.localRotation = mold.transform.localRotation;

            itemObj.SetActive(true);

            rs.Add(itemObj);
        }

        // With a zero or negative copy count the list is empty and the grid is left alone.
        if (copy > 0)
            grid.gameObject.RepositionSortedItemsUnderGrid();

        return rs;
    }


    public static void CacheDragPanelState(this GameObject container, out Vector3 position, out Vector4 clipRange)
    {
        // Outputs start at zero so they are defined even when the object or panel is missing.
        position = Vector3.zero;
        clipRange = Vector4.zero;

        if (container == null) return;

        UIPanel panel = container.GetComponent<UIPanel>();
        if (panel != null)
        {
            position = panel.transform.position;
            clipRange = panel.clipRange;
        }
    }

    /// <summary>
    /// Restores values taken by CacheDragPanelState; the position is in world space, matching what
    /// was cached.
    /// </summary>
    public static void RecoverDragPanelState(this GameObject container, Vector3 position, Vector4 clipRange)
    {
        if (container == null) return;

        UIPanel panel = container.GetComponent<UIPanel>();
        if (panel != null)
        {
            panel.transform.position = position;
            panel.clipRange = clipRange;
        }
    }
}
