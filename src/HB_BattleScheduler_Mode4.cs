/*
 * Builds a run's track by turning Schedules strings into land-structure instances and laying them
 * end to end toward negative x. SetupStage instantiates a prefab for each digit into a queue and
 * adds each piece's span width to the track length. It then places FirstLandStructure at the given
 * position and dequeues the pieces through AttachLand, which sets each one against the last placed
 * piece and links the two as neighbours. Pieces past the upTo index are placed but left inactive.
 * KillAllRunTimeStructure destroys the tracked pieces.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HB_BattleScheduler_Mode4 : MonoBehaviour
{
    /// <summary>
    /// Sum of MaxSpan minus MinSpan over every piece SetupStage creates, the first included. It is
    /// only ever added to, so a second SetupStage call adds to the first call's total.
    /// </summary>
    [SerializeField]private float _TotalTrackLength;
    [SerializeField]private float _LeftBound;
    [SerializeField]private float _RightBound;
    /// <summary>
    /// Holds schedule pieces between creation and placement. SetupStage empties it before
    /// returning.
    /// </summary>
    Queue<GameObject> _LandStructQueue = new Queue<GameObject>();
    
    // 資料結構的宣告可以不同時，不過有 LIST 的時候一定有實作，並且同時必須以 =NEW 的方式宣告 LIST。
    List<GameObject> _RuntimeLandStructs = new List<GameObject>();

    public HB_CommonPrefabCollection common;
    public HB_SpecificPrefabCollection specific;
    public GameObject FirstLandStructure;

    public GameObject[] LandStructureCollection;
    public string[] Schedules;

    /// <summary>
    /// The piece the next AttachLand call is placed against. It starts as the opening piece.
    /// </summary>
    GameObject _LastPlacedLandStructure;

    public float TotalTrackLength { get { return _TotalTrackLength; } }
    public float LeftBound { get { return _LeftBound;}}
    public float RightBound { get { return _RightBound;}}

    public void KillAllRunTimeStructure()
    {
        // Null checks skip pieces already destroyed elsewhere. The list is replaced afterwards,
        // but _LastPlacedLandStructure and the track length keep their values.
        foreach (GameObject item in _RuntimeLandStructs)
        {
            if (item != null) { Destroy(item); }
        }
       _RuntimeLandStructs = new List<GameObject>();
    }

    /// <summary>
    /// Instantiates a copy of the specific prefab collection's GameObject at the origin.
    /// </summary>
    void Initialize()
    {
        // 建立一個 我所指定的 Prefab 的影子
        CustomExtension.Instantiate(specific.gameObject, Vector3.zero);
    }

    public void SetupStage(Vector3 firstPostiion, int upTo)
    {
        // Landstructure 可能有好幾種，不同的土地結構，需要用 PrefabName 來指。
        // Schedule 是一個陣列，每一個元素都是一個字串。
        // 這樣的字串必須轉譯成數個 0-9 的 int，Schedules 陣列內的元素之中，出現幾個數字，在_Queue 中就入列幾個元素。
        // 最後再轉譯。
        int wordsCounter = Schedules.Length;
        int letterCounter = 0;
        // Each character that parses as a digit selects an index into LandStructureCollection, and
        // other characters are skipped. Example: Schedules {"12", "a3"} creates pieces 1, 2 and 3
        // in that order. A digit at or beyond the collection's length throws.
        for (int i = 0; i < wordsCounter; i++)
        {
            string substring = Schedules[i];
            foreach (char c in substring)
            {
                int collectionIndex = 0;
                bool canConvert = int.TryParse(c.ToString(), out collectionIndex);
                if (canConvert)
                {
                    GameObject runtimeLandStructure = CreateLandStructureFromPrefab(LandStructureCollection[collectionIndex]);                    
                    // Copying the prefab name over the instance name makes the later Rnn_ prefix
                    // build on it instead of on Unity's "(Clone)" suffix.
                    runtimeLandStructure.name = LandStructureCollection[collectionIndex].name;
                    SpanInfo spans = runtimeLandStructure.GetComponent<SpanInfo>();
                    // Width is MaxSpan minus MinSpan. For example, spans of -4 and 6 add 10.
                    _TotalTrackLength += spans.MaxSpan - spans.MinSpan;
                    _LandStructQueue.Enqueue(runtimeLandStructure);
                }
                letterCounter ++;

            }
        }

        // The first piece is created after the schedule pieces, but it is placed first and gets
        // index 00.
        GameObject firstStructure = CreateLandStructureFromPrefab(FirstLandStructure);
        firstStructure.name = FirstLandStructure.name;
        firstStructure.transform.position = firstPostiion;
        _RuntimeLandStructs.Add(firstStructure);
        SpanInfo firstSpans = firstStructure.GetComponent<SpanInfo>();
        _TotalTrackLength += firstSpans.MaxSpan - firstSpans.MinSpan;
        int structureIndex = 0;
        // Names take the form R00_Name, R01_Name and so on. The d2 format pads to two digits, so
        // index 100 and above prints three.
        firstStructure.name = "R" + structureIndex.ToString("d2") + "_" + firstStructure.name;
        structureIndex++;

        _LastPlacedLandStructure = firstStructure;
        firstStructure.transform.position = firstPostiion;
        // The left bound is the first piece's max edge; the right bound sits total length, the
        // first piece's width included, to the left of it.
        _LeftBound = firstPostiion.x + _LastPlacedLandStructure.GetComponent<SpanInfo>().MaxSpan;
        // Example: a first piece at x=0 with MaxSpan 5 and a total length of 40 gives LeftBound 5
        // and RightBound -35.
        _RightBound = _LeftBound - _TotalTrackLength;

        while (_LandStructQueue.Count > 0)
        {
            GameObject go = _LandStructQueue.Dequeue();
            _RuntimeLandStructs.Add(go);
            go.name = "R" + structureIndex.ToString("d2") + "_" + go.name;
            AttachLand(go);
            // With upTo = 3, pieces 1 to 3 stay active, and pieces 4 onward are placed and linked
            // but deactivated. The first piece, index 0, is never deactivated.
            if (structureIndex > upTo)
            {     
                go.SetActive(false);
            }

            structureIndex++;
        }
    }

    GameObject CreateLandStructureFromPrefab(GameObject landStruct_Prefab)
    {
        // Spawns at (-1000, -1000, -1000). Callers move the piece into place afterwards.
        GameObject runtimeLandStructureBuffer = Instantiate(landStruct_Prefab, Vector3.one * -1000, Quaternion.identity) as GameObject;
        HB_LandStructure land_Container = runtimeLandStructureBuffer.GetComponent<HB_LandStructure>();

        if (land_Container == null)
        {
            Debug.Log("runtimeLandStructureBuffer: " + runtimeLandStructureBuffer.name);
        }
        // Hands the piece this scheduler and both prefab collections before cloning runs on it.
        land_Container._Scheduler = this;
        land_Container.Start_Cloning(null, common, specific);
        return runtimeLandStructureBuffer;
    }

    /// <summary>
    /// 此方法僅限於 crazy time 起用 ghost 跑道時使用。
    /// </summary>
    public HB_LandStructure AttachFirstLandBefore(HB_LandStructure justBefore)
    {
        SpanInfo justBeforeSpanInfo = justBefore.GetComponent<SpanInfo>();
        GameObject firstLine = CreateLandStructureFromPrefab(FirstLandStructure);
        firstLine.name = "AdditionalFirstLand for crazy time";
        SpanInfo firstLineSpanInfo = firstLine.GetComponent<SpanInfo>();
        // Puts the new piece's MinSpan edge on justBefore's MaxSpan edge. Example: justBefore at
        // x=10 with MaxSpan 5 and a new piece with MinSpan -3 places it at 18. The piece is not
        // linked or added to _RuntimeLandStructs, so KillAllRunTimeStructure does not destroy it.
        float twoStructCombineWidth = justBefore.transform.position.x + justBeforeSpanInfo.MaxSpan - firstLineSpanInfo.MinSpan;
        firstLine.transform.position = new Vector3(twoStructCombineWidth, 0, 0);
        return firstLine.GetComponent<HB_LandStructure>();
    }

    public void AttachLand(GameObject current)
    {
        SpanInfo lastStruct = _LastPlacedLandStructure.GetComponent<SpanInfo>();
        SpanInfo currentStruct = current.GetComponent<SpanInfo>();
        // Puts the new piece's MaxSpan edge on the last piece's MinSpan edge, so the track grows
        // toward negative x. Example: last piece at 0 with MinSpan -5 and a new piece with MaxSpan
        // 4 places it at -9. The y and z coordinates are reset to 0.
        float twoStructCombineWidth = _LastPlacedLandStructure.transform.position.x + lastStruct.MinSpan - currentStruct.MaxSpan;
        current.transform.position = new Vector3(twoStructCombineWidth, 0, 0);
        if (_LastPlacedLandStructure != null)
        {

            HB_LandStructure land_Container = current.GetComponent<HB_LandStructure>();
            HB_LandStructure _LastPlaced_Container = _LastPlacedLandStructure.GetComponent<HB_LandStructure>();

            // Neighbour links run both ways: the new piece's previous is the last placed piece,
            // and the last placed piece's next is the new piece.
            land_Container._PreviousLandStructure = _LastPlaced_Container;
            _LastPlaced_Container._NextLandStructure = land_Container;
        }
            // The next call chains onto this piece, so the order of Dequeue calls decides the
            // track order.
            _LastPlacedLandStructure = (current);
    }
}
