/*
 * Rebuilds a list of record objects cloned from Mold under Grid, and removes single records on
 * request. Awake caches the drag panel's position and clip range so that each CloneRecordsFromMold
 * can restore them before it destroys the old records and stores the new clones.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridRecordGenerator : MonoBehaviour{

	public GameObject		Grid;

	public GameObject		Mold;

	public List<GameObject>	Records 						= new List<GameObject>();

	private Vector3 		_GridPanelCachedPosition;

	private Vector4 		_GridPanelCachedClipRange;

	public int				MinRecordsToDrag				= 4;

	public bool				RecoverPanlStateOnRefresh 		= true;

	private void Awake(){
		NGUI_Extension.CacheDragPanelState(gameObject, out _GridPanelCachedPosition, out _GridPanelCachedClipRange);
	}

	public bool RemoveRecord( GameObject toRemove ){
		bool isSucess 	= false;
		if( Records != null ){
			if( toRemove != null ){
				isSucess 	= Records.Remove(toRemove);
				if(isSucess){
					Object.Destroy(toRemove);
					NGUI_Extension.RepositionSortedItemsUnderGrid(Grid);
				}
			}
		}
		return isSucess;
	}

	public void RemoveAllRecords(){
		CloneRecordsFromMold(0);
	}

	[ContextMenu("TestCloneRecords")]
	private void TestCloneRecords() {
		CloneRecordsFromMold(5);
	}

	public void CloneRecordsFromMold(int copy) {
		if(RecoverPanlStateOnRefresh){
			NGUI_Extension.RecoverDragPanelState(gameObject, _GridPanelCachedPosition, _GridPanelCachedClipRange);
		}

		foreach(GameObject go in Records){
			if(go != null){
				// Application.isEditor is also true in edit mode, where the context-menu test runs
				// and the deferred Destroy is not allowed.
				if(Application.isEditor){
					Object.DestroyImmediate(go.gameObject);
				}
				else{
					Object.Destroy(go.gameObject);
				}
			}
		}

		Records 	= NGUI_Extension.CloneMoldUnderGrid(Mold, copy);

		// With the default of 4, a refresh that yields 3 records removes each clone's collider,
		// while 4 or more records keep theirs.
		if(Records.Count < this.MinRecordsToDrag){
			foreach(GameObject record in Records){
				Destroy(record.collider);
			}
		}
	}
}
