/*
 * Shows a new high score with group separators, e.g. 123444 as "123,444".
 */
using UnityEngine;

public class HB_NewRecord_Wizard : JS_UIControl
{
    public GameObject NewScore_text;

    [ContextMenu("TestDisplay")]
    void TestDisplay()
    {
        DisplayNewScore(123444);
    }

    public void DisplayNewScore(int score)
    {
        NewScore_text.SetLabel(score.ToString("N0"));
    }
}
