/*
 * Describes a horizontal span MinSpan..MaxSpan relative to this transform, measured from the whole
 * child hierarchy by GetSpan. It also picks heights with DrawHeight and, from the editor context
 * menu, fits a trigger BoxCollider to the span.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpanInfo : MonoBehaviour {
	public float MinSpan;
	public float MaxSpan;
	
	public ObstacleContrain _CoinLimitation;
	
	public float MinHeight = -3.0f;
	public float MaxHeight = 3.0f;
	
	public bool DrawFromSuggestedHeightSet = true;
	public List<float> SuggestedHeightSet = new List<float>();
	
	public float DrawHeight(){
		if(SuggestedHeightSet != null && SuggestedHeightSet.Count > 0){
			// The integer Random.Range excludes its upper bound, so the index lands in 0..Count-1.
			int randomHeightIndex = Random.Range(0, SuggestedHeightSet.Count);
			if(randomHeightIndex < SuggestedHeightSet.Count){
				return SuggestedHeightSet[randomHeightIndex];
			}
		}
		
		// Reached only when the suggested list is null or empty; with the defaults the height
		// falls between -3 and 3.
		float newHeight = Random.Range(MinHeight, MaxHeight);
		
		return newHeight;
	}

	[ContextMenu("ScathchCollider")]
	private void ScathchCollider(){
		BoxCollider col = gameObject.GetComponent<BoxCollider>();
		if(col == null){
			col = gameObject.AddComponent<BoxCollider>();
		}
		col.isTrigger = true;
		
		float widthRange = MaxSpan - MinSpan;
		// For example, MinSpan -2 and MaxSpan 4 give width 6 centred at 1; the collider's height
		// is fixed at 5 and its depth at 1.
		float centerPos = (MaxSpan + MinSpan) / 2.0f;
		float height = MaxHeight - MinHeight;
		
		col.center = new Vector3(centerPos, 0.0f, 0.0f);
		col.size = new Vector3(widthRange, 5.0f, 1.0f);
	}
	
	delegate void WorkOnTransformHandler(Transform tr);
	
	[ContextMenu ("GetSpan")]
	public void GetSpan(){
		MinSpan = transform.lossyScale.x / 2.0f;
		MaxSpan = -transform.lossyScale.x / 2.0f;
		
		// Starting both at 0 keeps this transform's own x inside the span.
		MinSpan = 0.0f;
		MaxSpan = 0.0f;
		
		TraverseHierarchy( transform , UpdateMin);
		TraverseHierarchy( transform , UpdateMax);
	}

	/// <summary>
	/// Visits the root first, then each child's subtree in order.
	/// </summary>
	void TraverseHierarchy(Transform tr , WorkOnTransformHandler w)
	{
		w(tr);
		
		int childCount = tr.childCount;
		
		for(int i = 0 ; i < childCount ; ++i){
			Transform child = tr.GetChild(i);
			TraverseHierarchy(child , w);
		}
	}
		
	void UpdateMax(Transform tr)
	{
		// Right edge of a transform, taken as x plus half its world x scale and measured from this
		// object; a child at x 3 with scale 2 and root at 0 gives 4.
		MaxSpan = Mathf.Max(tr.position.x + tr.lossyScale.x / 2.0f - transform.position.x, MaxSpan);
	}
	
	void UpdateMin(Transform tr)
	{
		if(tr.position.x - tr.lossyScale.x / 2.0f - transform.position.x < MinSpan)
		{
		}
		MinSpan = Mathf.Min(tr.position.x - tr.lossyScale.x / 2.0f - transform.position.x, MinSpan);
	}

}
