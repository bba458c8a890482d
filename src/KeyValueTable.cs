/*
 * Holds an editable list of key/value pairs and answers step lookups on it. Each lookup walks the
 * list in order and stops at the first key past the query, so the keys must stay in ascending
 * order.
 */
using UnityEngine;
using System.Collections.Generic;


public class KeyValueTable : MonoBehaviour
{
    public float ScaleFactor = 1;
    public List<KeyValueContent> _KeyValueTable = new List<KeyValueContent>() {
            new KeyValueContent(0, 10),
            new KeyValueContent(5, 10),
            new KeyValueContent(10, 10),
            new KeyValueContent(15, 10),
            new KeyValueContent(20, 10),
            new KeyValueContent(25, 10)
        };

    /// <summary>
    /// Multiplies every value in place, and each run compounds: two runs with factor 2 turn 10 into
    /// 40.
    /// </summary>
    [ContextMenu("Scale Number")]
    void ScaleNumber()
    {
        foreach (KeyValueContent kvp in _KeyValueTable)
        {
            kvp._Value *= ScaleFactor;
        }
    }

    /// <summary>
    /// Returns the value of the last entry whose key is strictly below the query. With the default
    /// table, 12 gives the value at key 10, and 0 or less gives 0 rather than a table value.
    /// </summary>
    public float GetCurrentValue(float key)
    {
        float lastV = 0;
        foreach (KeyValueContent kvp in _KeyValueTable)
        {
            if (key > kvp._Key)
            {
                lastV = kvp._Value;
            }
            else
            {
                break;
            }
        }

        return lastV;
    }

    /// <summary>
    /// Returns the last key at or below the query, so 10 and 12 both give 10; a query below every
    /// key, or an empty list, gives -1.
    /// </summary>
    public float GetCurrentKey(float key)
    {
        float lastK = -1;
        foreach (KeyValueContent kvp in _KeyValueTable)
        {
            if (key < kvp._Key)
            {
                break;
            }
            else
            {
                lastK = kvp._Key;
            }
        }

        return lastK;
    }

    /// <summary>
    /// Returns the first key above the query, or the last key when none is above it: 12 gives 15,
    /// and 30 gives 25.
    /// </summary>
    public float GetNextKey(float key)
    {
        float lastK = -1;
        foreach (KeyValueContent kvp in _KeyValueTable)
        {
            lastK = kvp._Key;

            if (key < kvp._Key)
            {                
                break;
            }
        }

        return lastK;
    }
}

[System.Serializable]
public class KeyValueContent
{
    public float _Key = 0;
    public float _Value = 10;

    public KeyValueContent(float key, float value)
    {
        _Key = key;
        _Value = value;
    }
}
