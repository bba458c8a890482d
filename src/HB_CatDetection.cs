/*
 * Exposes a root transform, a hero center reference, a Defecting flag and an object to set in the
 * inspector.
 */
using UnityEngine;

public class HB_CatDetection : MonoBehaviour 
{

    public Transform Root;
    [SerializeField]
    protected HB_HeroCenter _HeroCenter;

    public bool Defecting = false;
    [SerializeField]
    public GameObject mini;


    void OnTriggerEnter(Collider other)
    {
    }

}
