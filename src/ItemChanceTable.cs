using UnityEngine;
using System.Collections.Generic;

public class ItemChanceTable : MonoBehaviour
{
	public ItemLib ItemLib;
	public List<float> ChanceTable		= new List<float>();
	
	public List<string> Description 	= new List<string>();

	/// <summary>
	/// Weights are normalised, so they need not add up to 1. For weights 1 and 3, rand below 0.25
	/// gives 0 and anything else gives 1. A rand that no sum reaches gives the last entry; an empty
	/// table gives 0.
	/// </summary>
	private int DrawIndex(){		
		float rand 		= Random.Range(0f,1f);
		float sum 		= 0f;
		foreach( float rate in ChanceTable ){
			sum 		+= rate;
		}
		float accumulate 	= 0f;


		int ret 		= 0;
		for( int i = 0; i < ChanceTable.Count; i++ ){
			accumulate += ChanceTable[i] / sum;
			if( rand < accumulate || i == ChanceTable.Count - 1 ){
				ret 	= i;
				break;
			}					
		}
		return ret;
	}
	
	public GameObject DrawItem(){
		GameObject drawn = null;
		int index		= DrawIndex();
		// Returns null when ChanceTable has more entries than ItemList.
		if( index < this.ItemLib.ItemList.Count ){
			drawn		= this.ItemLib.ItemList[index];
		}
		return drawn;
	}
	
	[ContextMenu("GenDescription")]
	private void GenDescription(){
		if( ItemLib != null ){
			Description.Clear();
			foreach( GameObject item in ItemLib.ItemList ){
				Description.Add(item.name);
			}
		}
	}
}
