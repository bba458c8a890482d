/*
 * Links the hero's components together from the editor. The LinkUpAllRef context-menu command
 * finds each component anywhere under the hero root and fills in their cross references. It picks
 * the body transform by name, gives the center, root, body and sensor to each power-up, and gives
 * the control its gap detector and its ray endpoints, found by child name. At run time it only
 * exposes the sensor's transform as the chest location.
 */
using UnityEngine;

public class HB_HeroRoot : MonoBehaviour 
{

    [SerializeField]
    private Transform _HeroRoot;
    [SerializeField]
    private Transform _HeroBody;

    [SerializeField]
    private HB_HeroCenter _Center;
    [SerializeField]
    private HB_HeroUVAnimator _HeroUVAnimator;
    [SerializeField]
    private HB_HeroAction _Action;
    [SerializeField]
    private HB_HeroControl_New _Control;
    [SerializeField]
    private HB_GapDetection _GapDetect;
    [SerializeField]
    private HB_HeroSensor _Sensor;


    [SerializeField]
    private HB_Rocket_PowerUp _Rocket;
    [SerializeField]
    private HB_SuperMagnet_PowerUp _Magnet;
    [SerializeField]
    private HB_MagicHerb_PowerUp _Herb;
    [SerializeField]
    private HB_MagicWand_PowerUp _Wand;
    [SerializeField]
    private HB_BulletPower_PowerUp _Flower;

    /// <summary>
    /// The fields set here are serialized references, so the links are kept with the scene once it
    /// is saved.
    /// </summary>
    [ContextMenu("LinkUpAllRef")]
    private void LinkUpAllRef()
    {

        // With no root assigned, the topmost transform of this hierarchy is used.
        if (_HeroRoot == null)
            _HeroRoot = transform.root;

        // The callback assigns on every match, so with several objects named HeroBody the last one
        // the search visits is kept.
        _HeroRoot.DepthFirstSearch(delegate(GameObject gObj, int depth, int index)
        {
            if (gObj.name == "HeroBody")
            {
                _HeroBody = gObj.transform;
            }        
        });

        //If not found, make it at root
        if (_HeroBody == null)
        {
            _HeroBody = _HeroRoot;
        }


        // The center is found first because every later component receives it.
        _Center = _HeroRoot.GetComponentFromTree<HB_HeroCenter>();
        _Center.HeroBody = _HeroBody;

        _Action = _HeroRoot.GetComponentFromTree<HB_HeroAction>();
        _Action._HeroCenter = _Center;
        _Action.HeroRoot = _HeroRoot;
        _Action.HeroBody = _HeroBody;

        _Sensor = _HeroRoot.GetComponentFromTree<HB_HeroSensor>();
        _Sensor.HeroRoot = _HeroRoot;
        _Sensor._HeroCenter = _Center;
        _Sensor._HeroAction = _Action;

        // Action and sensor point at each other, so the action's link to the sensor is set only
        // after both are found.
        _Action._HeroSensor = _Sensor;

        // Each power-up gets the same center, root, body and sensor; only the rocket also gets the
        // action.
        _Rocket = _HeroRoot.GetComponentFromTree<HB_Rocket_PowerUp>();
        _Rocket._HeroCenter = _Center;
        _Rocket.HeroRoot = _HeroRoot;
        _Rocket.HeroBody = _HeroBody;
        _Rocket._HeroAction = _Action;
        _Rocket._HeroSensor = _Sensor;

        _Magnet = _HeroRoot.GetComponentFromTree<HB_SuperMagnet_PowerUp>();
        _Magnet._HeroCenter = _Center;
        _Magnet.HeroRoot = _HeroRoot;
        _Magnet.HeroBody = _HeroBody;
        _Magnet._HeroSensor = _Sensor;

        _Herb = _HeroRoot.GetComponentFromTree<HB_MagicHerb_PowerUp>();
        _Herb._HeroCenter = _Center;
        _Herb.HeroRoot = _HeroRoot;
        _Herb.HeroBody = _HeroBody;
        _Herb._HeroSensor = _Sensor;

        _Wand = _HeroRoot.GetComponentFromTree<HB_MagicWand_PowerUp>();
        _Wand._HeroCenter = _Center;
        _Wand.HeroRoot = _HeroRoot;
        _Wand.HeroBody = _HeroBody;
        _Wand._HeroSensor = _Sensor;

        _Flower = _HeroRoot.GetComponentFromTree<HB_BulletPower_PowerUp>();
        _Flower._HeroCenter = _Center;
        _Flower.HeroRoot = _HeroRoot;
        _Flower.HeroBody = _HeroBody;
        _Flower._HeroSensor = _Sensor;

        _GapDetect = _HeroRoot.GetComponentFromTree<HB_GapDetection>();
        _GapDetect.HeroRoot = _HeroRoot;

        // The control needs the gap detector found just above, because HandleCollision asks it
        // whether the hero is over a gap.
        _Control = _HeroRoot.GetComponentFromTree<HB_HeroControl_New>();
        _Control.HeroRoot = _HeroRoot;
        _Control._HeroCenter = _Center;
        _Control._GapDetection = _GapDetect;



        _HeroUVAnimator = _HeroRoot.GetComponentFromTree<HB_HeroUVAnimator>();
        _HeroUVAnimator.HeroBody = _HeroBody;
        _HeroUVAnimator._HeroControl_New = _Control;
        _HeroUVAnimator._HeroCenter = _Center;
        // The center uses the UV animator's own transform as its renderer root.
        _Center.RendererRoot = _HeroUVAnimator.transform;


        // Set last, so the control it points to has already been found.
        _Action._HeroControl = _Control;


        // The control's ray endpoints are matched by exact child name; a name that no child has
        // leaves that field unchanged.
        _HeroRoot.DepthFirstSearch(delegate(GameObject gObj, int depth, int index)
        {
            switch (gObj.name)
            {
                case "_GroundDetectionEnd":
                    {
                        _Control.GroundDetectionEnd = gObj.transform;
                    }
                    break;
                case "_GroundDetectionSource":
                    {
                        _Control.GroundDetectionSource = gObj.transform;
                    }
                    break;
                case "_WallDetectionSource":
                    {
                        _Control.WallDetectionSource = gObj.transform;
                    }
                    break;
                case "_WallDetectionEnd":
                    {

                    }
                    break;
            }

        });

    }

    /// <summary>
    /// Returns the sensor's transform, so the chest position follows wherever the sensor object
    /// sits.
    /// </summary>
    public Transform getChestLocation()
    {
        return _Sensor.transform;
    }
}
