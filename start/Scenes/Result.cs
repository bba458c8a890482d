/*
 * Builds the result screen and wires it into HB_ResultUI: a hero atlas, a loading label, four
 * phase wizards and the OK, Share and No thanks buttons. Phase makes each wizard as a hidden child
 * holding its title sprite before adding the wizard type. RankingRecord builds one ranking row;
 * the rank-up phase gets two rows, MyRecordControl and OtherRecordControl, both drawing heroes
 * from the same atlas.
 */
using System.Linq;
using UnityEngine;

/// <summary>The result screen after a battle: its phases (new record, rank up, unlocked bouncer,
/// level up) and the OK / Share / No thanks buttons they share.</summary>
public static partial class Scenes
{
	static void Result()
	{
		var root = Build.Object("HB_ResultUI");
		// The root stays inactive while components are added and fields set, so Unity holds back
		// their Awake and OnEnable until SetActive(true) at the end, when every reference is in
		// place.
		root.SetActive(false);
		var ui = root.AddComponent<HB_ResultUI>();
		var t = root.transform;
		// The atlas lists every hero sprite name, then every name again with the small-image
		// suffix appended, so a map of n names gives 2n entries.
		var heroes = Build.Atlas("Hero_atlas", t, CharacterSpriteLookupTable.HeroImageSprite_Map
			.Concat(CharacterSpriteLookupTable.HeroImageSprite_Map.Select(s => s + CharacterSpriteLookupTable.C_SubfixForSmallImage)).ToArray());
		ui.Loading = Build.Label("Loading", t, "Loading...");

		var newRecord = Phase<HB_NewRecord_Wizard>("NewRecord_wizard", t, "title_new_record");
		newRecord.NewScore_text = Build.Label("NewScore_text", newRecord.transform);
		ui.NewRecord_wizard = newRecord;

		var rankUp = Phase<HB_RankUp_Wizard>("Rankup_wizard", t, "title_rank_up");
		rankUp.MyRecordControl = RankingRecord("MyRecord", rankUp.transform, heroes);
		rankUp.OtherRecordControl = RankingRecord("OtherRecord", rankUp.transform, heroes);
		ui.Rankup_wizard = rankUp;

		var unlock = Phase<HB_UnlockBouncer_Wizard>("Unlock_wizard", t, "title_unlock");
		// The sprite starts on the first hero's name; the next line points it at the hero atlas.
		unlock.UnlockChar_sprite = Build.Sprite("UnlockChar_sprite", unlock.transform, CharacterSpriteLookupTable.HeroImageSprite_Map[0]);
		unlock.UnlockChar_sprite.GetComponent<UISprite>().atlas = heroes;
		ui.Unlock_wizard = unlock;

		var levelUp = Phase<HB_LevelUp_Wizard>("LevelUp_wizard", t, "title_level_up");
		levelUp.LevelNumber_text = Build.Label("LevelNumber_text", levelUp.transform);
		levelUp.StarIncrement_text = Build.Label("StarIncrement_text", levelUp.transform);
		levelUp.EggIncrement_text = Build.Label("EggIncrement_text", levelUp.transform);
		ui.LevelUp_wizard = levelUp;

		ui.Ok_btn = Build.Button("Ok_btn", t);
		ui.Share_btn = Build.Button("Share_btn", t);
		ui.NoThanks_btn = Build.Button("NoThanks_btn", t);
		root.SetActive(true);
	}

	/// <summary>A phase of the result screen, hidden until the screen opens it.</summary>
	static T Phase<T>(string name, Transform parent, string title) where T : JS_UIControl
	{
		var go = Build.Object(name, parent);
		// The object is deactivated before AddComponent, so T's Awake waits until the phase is
		// first shown.
		go.SetActive(false);
		Build.Sprite("Title_sprite", go.transform, title);
		return go.AddComponent<T>();
	}

	/// <summary>A ranking row: rank, profile picture, hero, name and score.</summary>
	static HB_RankingRecordControl RankingRecord(string name, Transform parent, UIAtlas heroes)
	{
		var row = Build.Add<HB_RankingRecordControl>(name, parent);
		// Each row starts on the first rank icon and the first hero until filled.
		row.RankIcon_sprite = Build.Sprite("RankIcon_sprite", row.transform, HB_RankingRecordControl.RankIconImg_1);
		row.Rank_text = Build.Label("Rank_text", row.transform);
		row.PlayerProfile_texture = Build.Add<UITexture>("PlayerProfile_texture", row.transform).gameObject;
		row.PlayerHero_sprite = Build.Sprite("PlayerHero_sprite", row.transform, CharacterSpriteLookupTable.HeroImageSprite_Map[0]);
		row.PlayerHero_sprite.GetComponent<UISprite>().atlas = heroes;
		row.PlayerName_text = Build.Label("PlayerName_text", row.transform);
		row.PlayerScore_text = Build.Label("PlayerScore_text", row.transform);
		return row;
	}
}
