/*
 * Holds the item objects that ItemChanceTable picks from by drawn index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemLib : MonoBehaviour {

	public List<GameObject> ItemList = new List<GameObject>();

}
