/*
 * Start makes Copy clones of TOBECLONE, points each clone's cloner back at this component, and
 * counts the clones in Count.
 */
using UnityEngine;

public class Cloner : MonoBehaviour {


	public CacheTransformTest TOBECLONE;

	public int Copy = 500;

	public int Count=0;

	public enum MODE{ Cached, transform, GetComponentGeneric, GetComponentName}

	public MODE mode = MODE.Cached;
	// Use this for initialization
	void Start () {

		CloneObject(Copy);

	}

	void CloneObject( int copy ){

		for( int i = 0; i<copy ; i++)
		{
			GameObject clone = CustomExtension.Instantiate(TOBECLONE.gameObject);

			clone.GetComponent<CacheTransformTest>().cloner = this;
			// The template carries it as well.
			TOBECLONE.cloner = this;
			// Count adds to its serialized starting value, so Copy 500 starting from 0 ends at
			// 500.
			Count++;

		}


	}
}
