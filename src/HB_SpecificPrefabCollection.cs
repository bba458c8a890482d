/*
 * Maps string keys to prefab references assigned in the Inspector. The map is built in Awake and
 * rebuilt whenever GetPrefab misses a key, and a key still missing after the rebuild returns null.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// HB network prefab collection. 
/// Purpose: For level creation 
/// </summary>
public partial class HB_SpecificPrefabCollection : MonoBehaviour
{
	public GameObject Tall;
	public GameObject Small;
	
	public GameObject ProjA;
	public GameObject ProjB;
	public GameObject ProjC;
	public GameObject ProjD;
	public GameObject ProjE;
	public GameObject ProjF;
	
	public GameObject LandA;
	public GameObject LandB;
	public GameObject LandC;
	public GameObject LandD;
	public GameObject LandE;
	public GameObject LandF;
	public GameObject LandG;
	public GameObject LandH;
	public GameObject LandI;
	public GameObject LandJ;
	public GameObject LandK;
	
	public GameObject Shark;
	
	/// <summary>
	/// Values are null for empty Inspector slots, so such keys are present but return null.
	/// </summary>
	public Dictionary<string,GameObject>KeyToMold_map = new Dictionary<string,GameObject>();
	public Dictionary<string,ObjectPool> NameToObjectPool = new Dictionary<string, ObjectPool>();
	
	
	//___________________________________________________________________
	// I# Accesser 
	
	public GameObject GetPrefab(string key)
	{
		GameObject go = null;
		// Each unknown key causes a full rebuild that replaces the dictionary object, so
		// references held elsewhere to the old map go stale.
		if(!KeyToMold_map.ContainsKey(key))
		{
			SetupMapping();
		}
		if(KeyToMold_map.ContainsKey(key))
		{
			go = KeyToMold_map[key];
		}
		return go;
	}
	
	
	private void SetupMapping()
	{
		// A new dictionary keeps Add from throwing on duplicate keys. Keys match the field names
		// exactly, and lookups are case-sensitive.
		KeyToMold_map = new Dictionary<string, GameObject>();
		
		KeyToMold_map.Add("Tall",Tall);
		KeyToMold_map.Add("Small",Small);
		
		KeyToMold_map.Add("ProjA",ProjA);
		KeyToMold_map.Add("ProjB",ProjB);
		KeyToMold_map.Add("ProjC",ProjC);
		KeyToMold_map.Add("ProjD",ProjD);
		KeyToMold_map.Add("ProjE",ProjE);
		KeyToMold_map.Add("ProjF",ProjF);
		
		KeyToMold_map.Add("LandA",LandA);
		KeyToMold_map.Add("LandB",LandB);
		KeyToMold_map.Add("LandC",LandC);
		KeyToMold_map.Add("LandD",LandD);
		KeyToMold_map.Add("LandE",LandE);
		KeyToMold_map.Add("LandF",LandF);
		// LandH is added before LandG. The order does not affect lookups.
		KeyToMold_map.Add("LandH",LandH);
		KeyToMold_map.Add("LandG",LandG);
		KeyToMold_map.Add("LandI",LandI);
		KeyToMold_map.Add("LandJ",LandJ);
		KeyToMold_map.Add("LandK",LandK);
		
		
		KeyToMold_map.Add("Shark",Shark);
	}
	
	void Awake()
	{
		// Because the map is built in Awake, lookups made from other objects' Start find it ready.
		SetupMapping();
	}
	
	// Use this for initialization
	void Start ()
	{
	}
}
