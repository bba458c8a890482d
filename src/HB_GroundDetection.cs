/*
 * Sets a grounded flag the first time its trigger touches land; this class never sets it back to
 * false.
 */
using UnityEngine;

public class HB_GroundDetection : MonoBehaviour 
{

    private bool _IsGrounded = false;
    public bool IsGrounded
    {
        get { return _IsGrounded; }
    }

    void OnTriggerEnter(Collider other)
    {
        HB_Land land = other.GetComponent<HB_Land>();
        if (land != null)
        {
            _IsGrounded = true;
            
        }

    }

}
