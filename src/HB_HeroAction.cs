using UnityEngine;

/// <summary>
/// Hero movement, with the speed factor that in-game items change.
/// </summary>
public class HB_HeroAction : MonoBehaviour
{
    public HB_HeroCenter _HeroCenter;
    public HB_HeroSensor _HeroSensor;
    public HB_HeroControl_New _HeroControl;
    public Transform HeroRoot;
    public Transform HeroBody;

    public float _InGameItemSpeedFactor = 1;
}
