/*
 * Shows one cell of a grid-shaped sprite sheet by setting the main texture's offset and scale on
 * the renderer's material.
 */
using UnityEngine;

public class TextureTransformer : MonoBehaviour
{
    public int xIndex;
    public int yIndex;
    public int xCount = 4;
    public int yCount = 4;

    private MeshFilter _MeshFilter;

    void Awake()
    {
        _MeshFilter = gameObject.GetComponent<MeshFilter>();
    }

    [ContextMenu("SetSprite")]
    public virtual void SetSprite()
    {
        ChangeSprite(xIndex, yIndex, xCount, yCount);
    }
    
    [ContextMenu("Reset")]
    public virtual void ResetTex()
    {
        // An offset of zero and a scale of one show the whole texture again.
        renderer.material.SetTextureOffset("_MainTex", Vector2.zero);
        renderer.material.SetTextureScale("_MainTex", Vector2.one);
    }

    public void ChangeSprite(int xIndex, int yIndex, int xCount, int yCount)
    {
        // Indices wrap by the counts, so counts must be non-zero, since % by zero throws.
        xIndex %= xCount;
        yIndex %= yCount;

        float x = (1.0f / xCount);
        float y = (1.0f / yCount);

        Vector2 uvSize = new Vector2(x, y);

        // UV y runs from bottom to top, so row 0 is the top row: on a 4 by 4 sheet, cell (1, 0)
        // gets size (0.25, 0.25) and offset (0.25, 0.75).
        float xOffset = xIndex * x;
        float yOffset = (yCount - yIndex - 1) * y;

        Vector2 uvOffset = new Vector2(xOffset, yOffset);

        renderer.material.SetTextureOffset("_MainTex", uvOffset);
        renderer.material.SetTextureScale("_MainTex", uvSize);
    }
}
