/*
 * Wires the boss's parts together through an editor context-menu entry. It finds the root and a
 * descendant named BossBody. It then collects the center, sensor, action, UV animator and life bar
 * from the hierarchy and gives each one the references it needs. The results are stored in
 * serialized fields.
 */
using UnityEngine;

public class HB_BossRoot : MonoBehaviour 
{
	[SerializeField]
	private Transform _BossRoot;
	[SerializeField]
	private Transform _BossBody;
	
	[SerializeField]
	private HB_BossCenter _BossCenter;
	
	[SerializeField]
	private HB_BossSensor _BossSensor;
	
	[SerializeField]
	private HB_BossAction _BossAction;
	
	[SerializeField]
	private HB_BossUVAnimator _BossUv;
	
	[SerializeField]
	private LifeBar _LifeBar;
	
	[ContextMenu("LinkUpAllRef")]
	private void LinkUpAllRef()
	{
		if(this._BossRoot == null)
		{
			this._BossRoot  = transform.root;
		}
		
		this._BossRoot.DepthFirstSearch( (GameObject gObj, int depth, int index)=> 
		{
			// Every match overwrites _BossBody, so if several objects are named BossBody, the last
			// one visited is kept; if there are none, the root stands in.
			if (gObj.name == "BossBody")
			{
				this._BossBody = gObj.transform;
			}
		},0,0);
		
		if(this._BossBody == null )
		{
			this._BossBody = this._BossRoot;
		}
		
		// The center is looked up first because the sensor, action and UV animator links all point
		// at it, and it receives the life bar.
		this._BossCenter = this._BossRoot.GetComponentFromTree<HB_BossCenter>();
		
		this._BossSensor = this._BossRoot.GetComponentFromTree<HB_BossSensor>();
		this._BossSensor._BossCenter = this._BossCenter;
		
		this._BossAction = this._BossRoot.GetComponentFromTree<HB_BossAction>();
		this._BossAction._BossCenter = this._BossCenter;
		this._BossAction.BossRoot = this._BossRoot;
		
		this._BossUv = this._BossRoot.GetComponentFromTree<HB_BossUVAnimator>();
		this._BossUv._BossCenter = this._BossCenter;
		
		this._LifeBar = this._BossRoot.GetComponentFromTree<LifeBar>();
		this._BossCenter._LifeBar = this._LifeBar;
	}
}
