/*
 * Turns a land segment's placeholder grandchildren into runtime battle objects. At edit time the
 * BatSetup context menu strips the placeholders down to named empty wrappers, keeping gaps as
 * triggers. It then collects them sorted by descending x and renames them within each child. At
 * runtime Start_Cloning instantiates a prefab for each collected placeholder in that order,
 * parents it here and records its HB_Land. It then reports completion through the callback, and
 * ResetContainingLands later clears each recorded land's stepped-by-hero flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(SpanInfo))]
public class HB_LandStructure : MonoBehaviour {

	[HideInInspector]
	public HB_CommonPrefabCollection _Common;
	[HideInInspector]
	public HB_SpecificPrefabCollection _Specific;
	public HB_BattleScheduler_Mode4				_Scheduler;
	public HB_LandStructure						_PreviousLandStructure;
	public HB_LandStructure						_NextLandStructure;
	
	
	private List<GameObject> Cloned_Runtime = new List<GameObject>(); 
	[SerializeField]	// for debug
	private List<GameObject> CloningTransform = new List<GameObject>(); 
	
	private List<HB_Land>	 Lands = new List<HB_Land>(); 
	
	private CallbackHandler _CloneCompleteCallback;

	private bool _CloneComplete;
	public bool CloneComplete 
	{
		get{return _CloneComplete;}
	}

	private bool _FirstLandAssigned;

	public void ResetContainingLands()
	{
		foreach(HB_Land l in Lands)
		{
			l.AlreadyStepByHero = false;
		}
	}
	
	#region Public Functions 
	// -----------------------------------------------------

	private void CloneBattleObject(Transform grandChild)
	{
		string trimmed_name = grandChild.name;
		// The text before the first underscore is the prefab key, so "LandA_03" looks up "LandA".
		string prefab_key = trimmed_name.Split('_')[0];
		
		// The common collection is searched first and the specific one only when it has no match.
		GameObject prefab = _Common.GetPrefab(prefab_key);
		if(prefab == null)
		{
			prefab = _Specific.GetPrefab(prefab_key);
		}
		
		// A key found in neither collection is skipped: no clone is made, no land is recorded and
		// the completion callback still fires.
		if(prefab != null)
		{
			// 1. instantiate the prefab as container 
			GameObject clone = (GameObject)Instantiate(prefab, grandChild.position,Quaternion.identity);
			// With this object named "Seg1" and prefab "LandA", the clone becomes
			// "RUNTIME_Seg1_LandA".
			clone.name = "RUNTIME_"+gameObject.name+"_"+prefab.name;
			clone.transform.parent = this.transform;
			
			// 2. assign battleObject container 
			HB_BattleObject runtime_bo = clone.transform.GetComponentFromTree<HB_BattleObject>();
			if(runtime_bo)
			{
				runtime_bo._Container = this;
			}
			
			// 3. Land 
			HB_Land land = clone.GetComponentInChildren<HB_Land>();
			
			// Any HB_Land the callback meets replaces the one from GetComponentInChildren; the
			// return only leaves the callback for that node.
			clone.transform.DepthFirstSearch((GameObject gObj,int depth,int index)=>{
				
				HB_Land comp = gObj.GetComponent<HB_Land>();
				if(comp!=null)
				{
					land = comp;
					return;
				}
			},0,0);
			
			#region set new land 
			if(land !=null)
			{
				Lands.Add(land);

				// Only the first land this component records gets IsFirstLand, because neither
				// ResetContainingLands nor Start_Cloning clears this flag.
				if(_FirstLandAssigned == false)
				{
					// turn on is First Land Flag 
					land.IsFirstLand = true;
					_FirstLandAssigned = true;
				}
			}
			#endregion set 
			
			
		
			Cloned_Runtime.Add(clone);
		}
	}
	
	
	/// <summary>
	/// Clones follow CloningTransform's order, which is descending x from edit time, and completion
	/// is flagged only after every placeholder has been processed.
	/// </summary>
	private void CloneAllBattleObjects_Order()
	{
		foreach(GameObject g in CloningTransform)
		{
			CloneBattleObject(g.transform);
		}
		
		_CloneComplete = true;
		if(_CloneCompleteCallback!=null)
			_CloneCompleteCallback(this.gameObject,null);
	}
		
	//==================================================================
	// I# API 
	//==================================================================
	public void Start_Cloning(CallbackHandler callback,HB_CommonPrefabCollection common ,HB_SpecificPrefabCollection specific)
	{
		
		this.enabled = true;
		
		_Common = common;
		_Specific = specific;
		_CloneCompleteCallback = callback;
		
		// we deile with order issue here.because level 2 heavily rely on order by postion .
		CloneAllBattleObjects_Order();
	}
	//------------------------------------------------------------------
	#endregion Public Fucntions
	
	#region Edit time Utility
	// -------------------------------------------
	// Utility
	private void GetSortedCloningTransform()
	{
		// Only grandchildren are collected, and they are appended to the existing list, so
		// BatSetup relies on KillAllUnwantedComponents having emptied it first.
		for(int i = 0,l = this.transform.childCount; i < l;i++)
		{
			Transform child= this.transform.GetChild(i);
			for(int j = 0,k = child.childCount; j < k;j++)
			{
				Transform grandChild = child.GetChild(j);
				CloningTransform.Add(grandChild.gameObject);
			}
		}
		
		// Negating x sorts descending: x values 5, 12 and -3 come out as 12, 5 and -3.
		List<GameObject> sorted_res = CloningTransform.OrderBy( g => -g.transform.position.x ).ToList();
		
		CloningTransform = sorted_res;
	}
	
	// hide all battle motif 
	private void KillAllUnwantedComponents()
	{
		CloningTransform = new List<GameObject>();
		
		for(int i = 0,l = this.transform.childCount; i < l;i++)
		{
			List<Transform> must_keep_list = new List<Transform>();
			
			Transform child= this.transform.GetChild(i);
			
			for(int j = 0,k = child.childCount; j < k;j++)
			{
				// Depth 3
				Transform grandChild = child.GetChild(j);
				
				// A grandchild counts as a gap only when its parent child is named exactly "Gap".
				if(child.name == HB_PrefabNaming.Gap)
				{
					HB_Gap gap = grandChild.gameObject.EnsureCompo<HB_Gap>();
					gap.BattleObjectType = HB_BattleObjectType.Gap;
					grandChild.collider.isTrigger = true;
				}
				else
				{
					// it is battle object 
					#region kill renderer 
					Renderer r = grandChild.GetComponent<Renderer>();
					if(r)
					{
						// DestroyImmediate is used because this runs from an editor context menu,
						// where deferred Destroy is not allowed.
						DestroyImmediate(r);
					}
					#endregion
					
					#region  kill collider 
					Collider collider = grandChild.GetComponent<Collider>();
					if(collider)
					{
						DestroyImmediate(collider);
					}
					#endregion 
					
					#region kill Span Info 
					SpanInfo span = grandChild.GetComponent<SpanInfo>();
					if(span)
					{
						DestroyImmediate(span);
					}
					#endregion 
					
					#region kill anim 
					Animator anim = grandChild.GetComponent<Animator>();
					if(anim)
					{
						DestroyImmediate(anim);
					}
					
					Animation anim_legacy = grandChild.GetComponent<Animation>();
					if(anim_legacy)
					{
						DestroyImmediate(anim_legacy);
					}
					#endregion
					
					#region kill MeshFilter
					MeshFilter mesh = grandChild.GetComponent<MeshFilter>();
					if(mesh)
					{
						DestroyImmediate(mesh);
					}
					#endregion
					
					
					
					#region kill all grand child 
					// destroy all grand grandChild 
					int count = grandChild.childCount;
					// The children are listed first and destroyed afterwards, so the removals do
					// not shift the indices the loop reads.
					List<Transform> kill_list = new List<Transform>();
					for(int gg = 0; gg < count;gg++)
					{
						kill_list.Add(grandChild.GetChild(gg));
					}
					
					// do destruction  
					foreach(Transform kill in kill_list)
					{
						DestroyImmediate(kill.gameObject);
					}
					#endregion
					
					#region finalize
					
					// add to must keep list 
					must_keep_list.Add(grandChild);
					#endregion
				}
				
				
			}
			
			
			foreach(Transform m in must_keep_list)
			{
				// grand grand child finalize 
				
				if(m.parent.name == HB_PrefabNaming.Gap)
				{
					// happens only when it is GAP 
				}
				else
				{
					// battle objects
					GameObject wrapper = new GameObject(m.name);
					// The wrapper keeps only the placeholder's name and position, which is all
					// CloneBattleObject later reads. It is appended to the child after that
					// child's grandchild loop has finished.
					wrapper.transform.position = m.position;
					wrapper.transform.parent = child.transform;
					
					DestroyImmediate(m.gameObject);
				}
			}

		}
	}
	
	// Depth : 2 
	private void RenameCloningTransform()
	{
		// RULE :
		// only for depth 2 
		
		for(int i = 0,l = this.transform.childCount; i < l;i++)
		{
			Transform child= this.transform.GetChild(i);
			
			int count = child.childCount;
			List<GameObject> actual = new List<GameObject>();
			for(int j = 0;j < count;j++)
			{
				Transform grandChild = child.GetChild(j);
				
				actual.Add(grandChild.gameObject);
			}
			
			 
			List<GameObject> sorted_actual = actual.OrderBy( g => -g.transform.position.x ).ToList();
			
			
			
			// we renamed them here 
			for(int k = 0; k < sorted_actual.Count;k++)
			{
				// Index k counts by descending x within one child, so the third-furthest
				// "LandA_old" becomes "LandA_02".
				string name = sorted_actual[k].name.Split('_')[0]+"_"+k.ToString("d2");
				sorted_actual[k].name = name;
			}
			
		}
	}
	
	private void CheckSortingCorrect()
	{
		Debug.Log ("CheckSortingCorrect");
		float prev = float.MaxValue;
		foreach(GameObject g in CloningTransform)
		{	
			float cur = g.transform.position.x;
			if(cur>prev)
			{
				// error
				Debug.LogError("(pg>cur)");
			}
			prev = cur;
		}
	}
	
	/// <summary>
	///     For Development Only.
    /// </summary>
	[ContextMenu("BatSetup")]
	private void BatSetup()
	{
		SpanInfo span = GetComponent<SpanInfo>();
		span.MaxSpan = 0;
		span.MinSpan = 0;
		
		span.GetSpan();
		
		KillAllUnwantedComponents();
		
		GetSortedCloningTransform();
		
		// name prefab by furthest distance
		RenameCloningTransform();
		
		// The suffix is appended on every run, so running setup twice gives "_Clean_Clean".
		gameObject.name = gameObject.name + "_Clean";
	}
	#endregion
}
