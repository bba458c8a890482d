/*
 * Base component for level objects that fire one-shot callbacks once the object's parent has moved
 * past a point set relative to the hero's x position. Each frame Update walks
 * TriggerEventCollection, tests every record with CheckPositionPass_RelToHero, and calls each
 * record's action once. Subclasses add records in their Start, and Recycle clears the crash flag
 * and replaces the list. SetUpReference gathers the Animation and renderers under the root, and
 * RendererOff and ConvertToCoin use them to switch the object off.
 */
using UnityEngine;
using System.Collections.Generic;

public class HB_BattleObject : MonoBehaviour 
{

    public Animation _Animation;
    public List<Renderer> _Renderers;
    public HB_LandStructure _Container;
    public Transform LocalRoot;
    public bool _CrashedBefore;
    public HB_BattleObjectType BattleObjectType;
    protected float _DestroyPoint = 10.0f;
    public List<HB_BattleObjectTriggerEventRecord> TriggerEventCollection = new List<HB_BattleObjectTriggerEventRecord>();

    /// <summary>
    /// Editor context-menu action. Culling by renderers lets the Animation stop updating while none
    /// of the gathered renderers are visible.
    /// </summary>
    [ContextMenu("SetUpReference")]
    public void SetUpReference()
    {
        LocalRoot = transform.root;
        _Animation = CustomExtension.GetComponentFromTree<Animation>(transform.root);
        _Renderers = CustomExtension.GetComponentsFromTree<Renderer>(transform.root);

        if (_Animation)
        {
            _Animation.cullingType = AnimationCullingType.BasedOnRenderers;
        }
    }

    public bool CrashedBefore { get { return _CrashedBefore; } set { _CrashedBefore = value; } }

    protected virtual void Awake()
    {
        name = BattleObjectType.ToString();
    }

    protected virtual void Start()
    {
    }
    protected virtual void Update()
    {
        foreach (HB_BattleObjectTriggerEventRecord item in TriggerEventCollection)
        {
            // The pass test runs every frame for every record. Triggered limits each action to a
            // single call, even while the object stays past the point.
            if (CheckPositionPass_RelToHero(item.TriggerPosition))
            {
                if ((!item.Triggered))
                {
                    item.Triggered = true;
                    // Triggered is set before the call, so the record stays latched even if the
                    // action throws.
                    item._Action(this.gameObject, item);
                }
            }
        }
    }

    public virtual void RendererOff()
    {
        // ANIMATION
        if (_Animation != null)
        {
            _Animation.enabled = false;
        }
        // SPRITE
        foreach (Renderer item in _Renderers)
        {
            item.enabled = false;
        }
    }

    public virtual void Recycle(GameObject sender, object arg)
    {
        // Resets the object for reuse. The old trigger records are dropped rather than re-armed,
        // so nothing fires until new records are added.
        CrashedBefore = false;
        TriggerEventCollection = new List<HB_BattleObjectTriggerEventRecord>();
    }

    private void Destroy(GameObject sender, object arg)
    {
        // Has the same (sender, arg) shape as trigger actions. It destroys the parent GameObject,
        // and this child goes with it.
        Destroy(transform.parent.gameObject);
    }

    protected bool CheckPositionPass_RelToHero(float relativeToHero)
    {
        // Reads the parent's x rather than this transform's, so the check follows the container
        // that holds the object.
        float currentX = transform.parent.position.x;
        float heroX = HB_HeroFollower.Instance.HeroLocation.position.x;
        float jumpPositionX = heroX + relativeToHero;
        // Example: with the hero at x=0 and relativeToHero=5, the point is 5. A parent at x=6 has
        // passed it and one at x=4 has not.
        bool shouldJump = currentX > jumpPositionX;
        return shouldJump;
    }

    public void ConvertToCoin()
    {
        // The collider is disabled before the prefab lookup. If the coin prefab is missing, the
        // object still stops colliding and stays marked crashed, but it remains visible.
        CrashedBefore = true;

        this.collider.enabled = false;

        GameObject coinPrefab = HB_StageFactory.Instance.common.GetPrefab("Scoin");

        if (coinPrefab == null)
        {
            Debug.LogError("Cannot convert to coin");
        }

        if (coinPrefab != null)
        {
            RendererOff();
            CrashedBefore = true;
            // The coin spawns at the grandparent's position, one level above the parent used by
            // the pass check.
            GameObject coin = Instantiate(coinPrefab, this.transform.parent.parent.position, Quaternion.identity) as GameObject;
            coin.name = "MagicWand_Coin";
        }
    }
}

/// <summary>
/// Per-object trigger entry. TriggerPosition is the offset from the hero's x that the parent must
/// exceed, and Triggered latches after the first call.
/// </summary>
[System.Serializable]
public class HB_BattleObjectTriggerEventRecord
{
    public float TriggerPosition;
    public PositionTriggerHandler _Action;
    public bool Triggered;
    public HB_BattleObjectTriggerEventRecord(float position, PositionTriggerHandler action)
    { TriggerPosition = position; _Action = action; }
}
