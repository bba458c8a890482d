/*
 * Builds the stage selection screen under a scaled UI Root and fills HB_StageSelecionUI's fields.
 * It adds a stage-name label and a clipped drag panel whose SlidingBehaviour moves a UIGrid of
 * fourteen stage items, each with Open and Close sprites. It also adds three sub-stage buttons,
 * each holding its label and lock sprite, and the tutorial, previous, next and back buttons. The
 * root stays inactive until every field is set.
 */
using UnityEngine;

/// <summary>
/// Stage selection: the sliding row of main stages (0 the tutorial, 1 to 13), the three sub-stage
/// buttons with their labels and locks, the tutorial button, next/previous and back.
/// </summary>
public static partial class Scenes
{
	/// <summary>
	/// 1/768 ≈ 0.001302083, so 768 local units span one world unit; SlidingBehaviour is handed the
	/// same value.
	/// </summary>
	const float UIScale = 0.001302083f;  // the UI root's scale (768 pixels high); SlidingBehaviour's ScaleFactor
	/// <summary>
	/// Serves as both the slide step and the grid's cell width, so stage i sits i × 1100 along the
	/// grid; for example, stage 13 sits at 14300.
	/// </summary>
	const float StageSeparation = 1100f;

	static void StageSelection()
	{
		var uiRoot = Build.Object("UI Root");
		uiRoot.transform.localScale = new Vector3(UIScale, UIScale, UIScale);
		var root = Build.Object("HB_StageSelecionUI", uiRoot.transform);
		root.SetActive(false);
		var ui = root.AddComponent<HB_StageSelecionUI>();
		ui.StageName_text = Build.Label("StageName_text", root.transform);
		ui.StageName_text.transform.localPosition = new Vector3(0, 300, 0);

		ui.DragPanel = Build.Object("DragPanel", root.transform);
		ui.DragPanel.AddComponent<UIPanel>().clipping = UIDrawCall.Clipping.HardClip;
		var sliding = ui.DragPanel.AddComponent<SlidingBehaviour>();
		sliding.Separation = StageSeparation;
		sliding.ScaleFactor = UIScale;
		sliding.DirectionFactor = -1;  // the next stage lies to the right, so the row moves left
		// Matches the loop below, which builds items 0 to 13.
		sliding.MaxIndex = 13;
		ui.StageGrid = Build.Object("StageGrid", ui.DragPanel.transform);
		ui.StageGrid.AddComponent<UIGrid>().cellWidth = StageSeparation;
		for (int i = 0; i <= 13; i++)
		{
			// "d2" pads to two digits, so stage 3 becomes Stage_03 with sprites stage_03_open and
			// stage_03_close.
			var item = Build.Add<HB_StageListItem>("Stage_" + i.ToString("d2"), ui.StageGrid.transform);
			Build.Field(item, "Open", Build.Sprite("Open", item.transform, "stage_" + i.ToString("d2") + "_open"));
			Build.Field(item, "Close", Build.Sprite("Close", item.transform, "stage_" + i.ToString("d2") + "_close"));
			// Items are added in loop order, so a StageList index equals the stage number.
			ui.StageList.Add(item);
		}

		var subButtons = new GameObject[3];
		ui.SubStages_text = new GameObject[3];
		ui.SubStageLocks_sprite = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			subButtons[i] = Build.Button("SubStage_" + (i + 1) + "_btn", root.transform, "substage");
			// x = -300 + 300i places the three buttons at -300, 0 and 300.
			subButtons[i].transform.localPosition = new Vector3(-300 + 300 * i, -200, 0);
			ui.SubStages_text[i] = Build.Label("SubStage_" + (i + 1) + "_text", subButtons[i].transform);
			ui.SubStageLocks_sprite[i] = Build.Sprite("SubStage_" + (i + 1) + "_lock", subButtons[i].transform, "lock");
		}
		ui.SubStage_1_btn = subButtons[0];
		ui.SubStage_2_btn = subButtons[1];
		ui.SubStage_3_btn = subButtons[2];
		ui.Tutorial_btn = Build.Button("Tutorial_btn", root.transform);
		// This is the same spot as SubStage_2_btn, (0, -200).
		ui.Tutorial_btn.transform.localPosition = new Vector3(0, -200, 0);
		ui.PrevStage_btn = Build.Button("PrevStage_btn", root.transform);
		ui.PrevStage_btn.transform.localPosition = new Vector3(-550, 0, 0);
		ui.NextStage_btn = Build.Button("NextStage_btn", root.transform);
		ui.NextStage_btn.transform.localPosition = new Vector3(550, 0, 0);
		ui.Back_btn = Build.Button("Back_btn", root.transform);
		ui.Back_btn.transform.localPosition = new Vector3(-550, 320, 0);
		root.SetActive(true);
	}
}
