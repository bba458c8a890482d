/*
 * Reuses GameObjects from one prefab through a first-in, first-out queue. Instanciate takes the
 * oldest recycled object, or clones the prefab when the queue is empty. Recycle deactivates an
 * object and parents it under the pool. Awake must run first, because it creates the queue.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour {
	private GameObject			prefab;

	public GameObject 			Prefab{
		get{
			return prefab;
		}
		set{
			prefab 				= value;
		}
	}

	private Queue<GameObject> 	pool;

	public int Count {
		get {	return pool.Count;				}
	}

	public void Awake () {
		pool 					= new Queue<GameObject>();
	}

	public GameObject Instanciate (Vector3 position, Quaternion rotation) {
		GameObject				clone;

		if( pool.Count < 1 ) {
			clone 				= Instantiate(prefab, position, rotation) as GameObject;
		}
		else {
			clone 				= pool.Dequeue();
			clone.transform.parent 	= null;
			clone.transform.position 	= position;
			clone.transform.rotation 	= rotation;
			clone.SetActiveRecursively(true);
			// Unity calls Start only once per object, so this sends it again to rerun setup on
			// reuse.
			clone.SendMessage("Start", SendMessageOptions.DontRequireReceiver);
		}
		return clone;
	}

	public void Recycle (GameObject obj) {
		obj.active 				= false;
		obj.transform.parent 	= gameObject.transform;
		pool.Enqueue(obj);
	}
}
