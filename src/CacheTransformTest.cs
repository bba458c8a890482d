/*
 * Each frame, moves this object along (1,1,1) at one unit per second, reaching its Transform in
 * the way the referenced Cloner's mode selects.
 */
using UnityEngine;

public class CacheTransformTest : MonoBehaviour {

    public Cloner cloner;
    Transform myTransform;

    void Start () {
        // Cached once, before the first Update runs, for the Cached case to reuse.
        myTransform = transform;
    }
	
	void Update () {
	    switch (cloner.mode) {
            case Cloner.MODE.Cached:
                myTransform.Translate(Time.deltaTime * Vector3.one);
                break;
            case Cloner.MODE.transform:
                transform.Translate(Time.deltaTime * Vector3.one);
                break;
            case Cloner.MODE.GetComponentGeneric:
                GetComponent<Transform>().Translate(Time.deltaTime * Vector3.one);
                break;
            case Cloner.MODE.GetComponentName:
                (GetComponent("Transform") as Transform).Translate(Time.deltaTime * Vector3.one);
                break;
        }
	}
}
