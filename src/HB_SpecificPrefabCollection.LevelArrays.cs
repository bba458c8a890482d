/*
 * Declares fifty public GameObject arrays on a partial MonoBehaviour, in ten groups of five named
 * L1_01 through L10_05. Being public fields of a MonoBehaviour, Unity serializes them, so their
 * contents come from the inspector or from serialized scene or prefab data, not from code here.
 */
using UnityEngine;

public partial class HB_SpecificPrefabCollection : MonoBehaviour 
{
    /// <summary>
    /// Each group shares an L prefix and numbers its five fields _01 to _05. Serialized data is
    /// keyed by field name, so renaming a field drops whatever was assigned to it.
    /// </summary>
    public GameObject[] L1_01;
    public GameObject[] L1_02;
    public GameObject[] L1_03;
    public GameObject[] L1_04;
    public GameObject[] L1_05;

    public GameObject[] L2_01;
    public GameObject[] L2_02;
    public GameObject[] L2_03;
    public GameObject[] L2_04;
    public GameObject[] L2_05;

    public GameObject[] L3_01;
    public GameObject[] L3_02;
    public GameObject[] L3_03;
    public GameObject[] L3_04;
    public GameObject[] L3_05;

    public GameObject[] L4_01;
    public GameObject[] L4_02;
    public GameObject[] L4_03;
    public GameObject[] L4_04;
    public GameObject[] L4_05;

    public GameObject[] L5_01;
    public GameObject[] L5_02;
    public GameObject[] L5_03;
    public GameObject[] L5_04;
    public GameObject[] L5_05;

    public GameObject[] L6_01;
    public GameObject[] L6_02;
    public GameObject[] L6_03;
    public GameObject[] L6_04;
    public GameObject[] L6_05;

    public GameObject[] L7_01;
    public GameObject[] L7_02;
    public GameObject[] L7_03;
    public GameObject[] L7_04;
    public GameObject[] L7_05;

    public GameObject[] L8_01;
    public GameObject[] L8_02;
    public GameObject[] L8_03;
    public GameObject[] L8_04;
    public GameObject[] L8_05;

    public GameObject[] L9_01;
    public GameObject[] L9_02;
    public GameObject[] L9_03;
    public GameObject[] L9_04;
    public GameObject[] L9_05;

    public GameObject[] L10_01;
    public GameObject[] L10_02;
    public GameObject[] L10_03;
    public GameObject[] L10_04;
    public GameObject[] L10_05;
}
