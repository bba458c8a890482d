using UnityEngine;

public class ProgressDisplay : MonoBehaviour {

    [SerializeField]
    private float _Percentage;
    public bool ImmediateUpdate;

    [SerializeField]
    public Transform InitPos;
    public Transform TargetPos;

    public Transform _CurrentAppoarch;
    [SerializeField]
    public float Speed = 10f;

    void Update()
    {
        // The marker moves in steps of at most Speed per second, the last one ending on the target;
        // within 0.005 it snaps to the target.
        if (!CheckApproachComplete())  //Cheat: dont update if already complete approach.
            Appraoching();
        else
            transform.position = _CurrentAppoarch.position;     //CACHE sync up!(stop approaching for a second and make sure it is syned up.)
    }



    /// <summary>
    /// The parameterless overload maps _Percentage (a 0..1 fraction) between InitPos and TargetPos
    /// on x, e.g. 0.25 from 0 to 8 gives 2. The marker keeps its own y and z.
    /// </summary>
    [ContextMenu("SetProgress")]
    private void SetProgress()
    {
        float iX = InitPos.position.x;
        float tX = TargetPos.position.x;

        float nX = iX + (tX - iX) * _Percentage;
        //new target
        _CurrentAppoarch.position = new Vector3(nX, transform.position.y ,transform.position.z);
    }

    //API for other class
    public void SetProgress(float percentage)
    {
        _Percentage = percentage;
        SetProgress();
    }

    protected virtual bool CheckApproachComplete()
    {
        float tX = _CurrentAppoarch.position.x;
        float cX = transform.position.x;

        return Mathf.Abs(tX - cX) <= 0.005f;
    }

    protected virtual void Appraoching()
    {
        float tX = _CurrentAppoarch.position.x;
        float cX = transform.position.x;


        // Only the x direction is used, normalized, so speed is constant in units per second
        // regardless of distance; a step never goes past the target.
        Vector3 direction = (cX != tX) ? (new Vector3(tX - cX, 0, 0).normalized) : Vector3.zero;
        if (ImmediateUpdate)
        {
            transform.position = _CurrentAppoarch.position;
        }
        else
        {
            transform.Translate(direction * Mathf.Min(Speed * Time.deltaTime, Mathf.Abs(tX - cX)));
        }
    }
}
