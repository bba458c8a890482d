/*
 * Builds the management scene in code. Scenes.Management hands off to ManagementScene.Make, which
 * first makes the UI camera with its mouse publisher, the display content for power-ups and
 * bouncers, and a hero atlas. It then makes the HB_ManagementUI root and hangs every wizard under
 * it. Each wizard goes through Hidden, so all of them start inactive, with buttons, labels and
 * sprites as children at pixel positions. The ranking, message and bouncer lists go through Grid,
 * which builds a clipped draggable panel whose record mold is built by a callback and then hidden.
 * The one atlas array is shared by the right side panel and every hero record.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The management scene: HB_ManagementUI with its top bar, hearts and side panel, and every wizard
/// it opens (power-ups, lucky wheel, bouncers, egg shops, ranking, messages, settings, credits).
/// The wizards are built hidden; HB_ManagementUI opens the ranking, which opens the panels.
/// </summary>
public static partial class Scenes
{
	static void Management() => ManagementScene.Make();
}

/// <summary>The builders of the management scene's wizards.</summary>
static class ManagementScene
{
	/// <summary>
	/// The names and PowerUpTexts pair up by index. The display content reads PowerUpTexts[i] for
	/// each name, so both arrays need the same length and order; a shorter text array throws
	/// IndexOutOfRangeException.
	/// </summary>
	static readonly string[] PowerUpNames =
		{ "Life Saver", "Mega Power", "Transformer", "Power Booster", "Silver Coins", "Twin Star", "Crazy Frenzy", "Crazy Timer", "Mystery Box" };
	static readonly string[] PowerUpTexts =
	{
		"Start the run with an extra shield.", "Super mode lasts longer.", "Your teammate carries on when your last life is lost.",
		"More points for every nut.", "More coins for every coin.", "More points for every star.", "Start the run in crazy time.",
		"Crazy time lasts longer.", "Spin the lucky wheel for a free power-up."
	};
	/// <summary>
	/// This is indexed by each Bouncer name's position, e.g. the first bouncer gets "Chicken".
	/// Bouncer may have at most these thirteen names, or the lookup throws.
	/// </summary>
	static readonly string[] Animals = { "Chicken", "Mouse", "Cow", "Tiger", "Rabbit", "Dragon", "Snake", "Horse", "Goat", "Monkey", "Dog", "Pig", "Hen" };

	/// <summary>
	/// Order matters: the camera and publisher come first, and the atlas must exist before
	/// RightSidePanel and Bouncers take it.
	/// </summary>
	public static void Make()
	{
		// The UI camera sees one unit per pixel; the mouse publisher serves the bouncer records.
		var camera = Build.Add<Camera>("UICamera", null, c => { c.orthographicSize = Screen.height / 2f; c.tag = "MainCamera"; });
		var mouse = camera.gameObject.AddComponent<MouseEventPublisher>();
		mouse.UICamera = camera;
		// All bits set, so the publisher's mask takes every layer.
		mouse.UILayerMask = -1;

		Build.Add<UIDisplayContent>("UIDisplayContent", null, d =>
		{
			d.ShopPowerUpDisplayContents = PowerUpNames.Select((n, i) => new ShopPowerUpDisplayContent { Name = n, Descriptions = PowerUpTexts[i] }).ToArray();
			// Enum.GetNames lists the names in value order, which keeps index i matched to
			// Animals[i]. Each bouncer gets five ability lines, for levels 1 to 5.
			d.CharacterDisplayContents = Enum.GetNames(typeof(Bouncer)).Select((n, i) => new CharacterDisplayContent
			{
				Name = n, Animal = Animals[i], CharacterAbility = Enumerable.Range(1, 5).Select(l => n + " ability, level " + l).ToArray()
			}).ToArray();
		});
		Build.Add<HB_ShopPowerUpItemSetting>("HB_ShopPowerUpItemSetting");  // what the power-ups give, carried into the battle
		var heroes = CharacterSpriteLookupTable.HeroImageSprite_Map;
		// The atlas holds every hero sprite name twice: once plain and once with the small-image
		// suffix. So n heroes give 2n sprites. It is wrapped in an array because the panel and the
		// records take a GameObject[].
		var atlases = new[] { Build.Atlas("HeroAtlas", null, heroes.Concat(heroes.Select(s => s + CharacterSpriteLookupTable.C_SubfixForSmallImage)).ToArray()).gameObject };

		var root = Build.Object("HB_ManagementUI");
		var ui = root.AddComponent<HB_ManagementUI>();
		var t = root.transform;
		ui.WizardBackground_sprite = Build.Sprite("WizardBackground_sprite", t, "bg_wizard");
		ui.TopBarPanel_wizard = TopBar(t);
		ui.HeartPanel_wizard = HeartPanel(t);
		ui.RightSidePanel_wizard = RightSidePanel(t, atlases);
		ui.Ranking_wizard = Ranking(t);
		ui.Message_Wizard = Messages(t);
		ui.Transform_Wizard = Bouncers(t, atlases);
		ui.Redeem_wizard = Redeem(t);
		ui.LuckyWheel_wizard = LuckyWheel(t);
		ui.LuckyResult_wizard = LuckyResult(t);
		ui.Setting_wizard = Setting(t);
		// Six shops: coin, egg and heart, each built twice with the same layout under different
		// names.
		ui.IAP_BuyCoin_ip5_wizard = Shop("IAP_BuyCoin_ip5_wizard", t, HB_IAP_BuyMode.BuyCoin);
		ui.IAP_BuyEgg_ip5_wizard = Shop("IAP_BuyEgg_ip5_wizard", t, HB_IAP_BuyMode.BuyEgg);
		ui.IAP_BuyHeart_ip5_wizard = Shop("IAP_BuyHeart_ip5_wizard", t, HB_IAP_BuyMode.BuyHeart);
		ui.IAP_BuyCoin_ipad_wizard = Shop("IAP_BuyCoin_ipad_wizard", t, HB_IAP_BuyMode.BuyCoin);
		ui.IAP_BuyEgg_ipad_wizard = Shop("IAP_BuyEgg_ipad_wizard", t, HB_IAP_BuyMode.BuyEgg);
		ui.IAP_BuyHeart_ipad_wizard = Shop("IAP_BuyHeart_ipad_wizard", t, HB_IAP_BuyMode.BuyHeart);
		ui.Error_wizard = Wizards.Plain("Error_wizard", t, "title_error");
		ui.Info_wizard = Wizards.Info("Info_wizard", t);
	}

	/// <summary>A wizard object, hidden as the editor left it.</summary>
	static T Hidden<T>(string name, Transform parent) where T : Component
	{
		// The object is deactivated before the component is added. Unity defers Awake on an
		// inactive object, so each wizard's Awake waits until the wizard is first shown.
		var go = Build.Object(name, parent);
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	static GameObject Button(string name, Transform parent, float x, float y, string sprite = null)
	{
		var go = Build.Button(name, parent, sprite);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static HB_TopBarPanel_Wizard TopBar(Transform parent)
	{
		// The top bar's row sits at y 290, with back at the far left and settings at the far
		// right. The egg and coin add buttons fall between them at x 100 and 300.
		var w = Hidden<HB_TopBarPanel_Wizard>("TopBarPanel_wizard", parent);
		var t = w.transform;
		w.Back_btn = Button("Back_btn", t, -440, 290, "btn_back");
		w.Setting_btn = Button("Setting_btn", t, 440, 290, "btn_setting");
		w.Level_text = Build.Label("Level_text", t);
		// This clip of 405 by 105 matches the battle's crazy bar, so the percent bar's fill is cut
		// to the same window.
		w.Percent_Bar = Build.Add<HB_BarControl>("Percent_Bar", t, b => b.gameObject.AddComponent<UIPanel>().clipRange = new Vector4(0, 0, 405, 105));
		w.Percent_text = Build.Label("Percent_text", t);
		w.Egg_text = Build.Label("Egg_text", t);
		w.EggAdd_btn = Button("EggAdd_btn", t, 100, 290, "btn_add");
		w.Coin_text = Build.Label("Coin_text", t);
		w.CoinAdd_btn = Button("CoinAdd_btn", t, 300, 290, "btn_add");
		return w;
	}

	static HB_HeartPanel_Wizard HeartPanel(Transform parent)
	{
		var w = Hidden<HB_HeartPanel_Wizard>("HeartPanel_wizard", parent);
		var t = w.transform;
		// Range(1, 5) yields 1 to 5, so hearts[0] is Heart_1. The tuple assignment then hands the
		// five sprites to the five fields in that order.
		var hearts = Enumerable.Range(1, 5).Select(i => Build.Sprite("Heart_" + i + "_sprite", t, "icon_heart")).ToArray();
		(w.Heart_1_sprite, w.Heart_2_sprite, w.Heart_3_sprite, w.Heart_4_sprite, w.Heart_5_sprite) = (hearts[0], hearts[1], hearts[2], hearts[3], hearts[4]);
		w.HeartClock_sprite = Build.Sprite("HeartClock_sprite", t, "icon_clock");
		w.HeartTime_text = Build.Label("HeartTime_text", t);
		w.HeartExcess_text = Build.Label("HeartExcess_text", t);
		// This shares the top bar's y 290 row at x -100, left of the egg and coin add buttons.
		w.HeartAdd_btn = Button("HeartAdd_btn", t, -100, 290, "btn_add");
		return w;
	}

	static HB_RightSidePanel_Wizard RightSidePanel(Transform parent, GameObject[] atlases)
	{
		var w = Hidden<HB_RightSidePanel_Wizard>("RightSidePanel_wizard", parent);
		var t = w.transform;
		w.New_sprite = Build.Sprite("New_sprite", t, "icon_new");
		w.Stage_text = Build.Label("Stage_text", t);
		// The selected character shows the first hero's image until a bouncer is picked.
		w.SelectedCharater_sprite = Build.Sprite("SelectedCharater_sprite", t, CharacterSpriteLookupTable.HeroImageSprite_Map[0]);
		w.Start_btn = Button("Start_btn", t, 380, -250, "btn_start");
		w.Bouncer_btn = Button("Bouncer_btn", t, 380, -150, "btn_bouncer");
		w.HeroAltasCollection = atlases;
		return w;
	}

	/// <summary>A scrolling list: a clipped panel holding a grid, whose hidden mold is cloned per record.</summary>
	static GridRecordGenerator Grid(string name, Transform parent, Func<Transform, GameObject> mold, int perLine, float cellWidth, float cellHeight)
	{
		// Soft clipping fades records at the panel's edges, and the draggable panel lets the list
		// scroll.
		var list = Build.Add<UIPanel>(name, parent, p => p.clipping = UIDrawCall.Clipping.SoftClip);
		list.gameObject.AddComponent<UIDraggablePanel>();
		var generator = list.gameObject.AddComponent<GridRecordGenerator>();
		var grid = Build.Add<UIGrid>("Grid", list.transform, g => { g.maxPerLine = perLine; g.cellWidth = cellWidth; g.cellHeight = cellHeight; });
		generator.Grid = grid.gameObject;
		// The grid exists before the mold callback runs, because the mold is parented under the
		// grid's transform. It is hidden straight after, so it stays in the grid but inactive.
		generator.Mold = mold(grid.transform);
		generator.Mold.SetActive(false);
		return generator;
	}

	static HB_Ranking_Wizard Ranking(Transform parent)
	{
		var w = Hidden<HB_Ranking_Wizard>("Ranking_wizard", parent);
		var t = w.transform;
		w.MyRecordTitle_sprite = Build.Sprite("MyRecordTitle_sprite", t, "title_myrecord");
		w.RankingTitle_sprite = Build.Sprite("RankingTitle_sprite", t, "title_ranking");
		// One record per line in 400 by 80 cells makes a vertical list. The callback runs inside
		// Grid, after w is assigned, so capturing w for ContainerWizard is sound.
		w.Ranking_Panel = Grid("Ranking_Panel", t, grid =>
		{
			var r = Build.Add<HB_RankingRecordControl>("Record_mold", grid);
			var rt = r.transform;
			r.ContainerWizard = w.gameObject;
			r.RankIcon_sprite = Build.Sprite("RankIcon_sprite", rt, HB_RankingRecordControl.RankIconImg_1);
			r.Rank_text = Build.Label("Rank_text", rt);
			r.PlayerProfile_texture = Build.Add<UITexture>("PlayerProfile_texture", rt).gameObject;
			r.PlayerHero_sprite = Build.Sprite("PlayerHero_sprite", rt, CharacterSpriteLookupTable.HeroImageSprite_Map[0] + "_S");
			r.PlayerName_text = Build.Label("PlayerName_text", rt);
			r.PlayerScore_text = Build.Label("PlayerScore_text", rt);
			r.HeartOff_sprite = Build.Sprite("HeartOff_sprite", rt, "icon_heart_off");
			r.SendHeart_btn = Build.Button("SendHeart_btn", rt, "btn_sendheart");
			return r.gameObject;
		}, 1, 400, 80);
		w.Add_fd_btn = Button("Add_fd_btn", t, -200, -250, "btn_addfriend");
		w.Mail_btn = Button("Mail_btn", t, 0, -250, "btn_mail");
		return w;
	}

	static HB_Message_Wizard Messages(Transform parent)
	{
		var w = Hidden<HB_Message_Wizard>("Message_Wizard", parent);
		var t = w.transform;
		w.MessageList_panel = Grid("MessageList_panel", t, grid =>
		{
			var r = Build.Add<HB_MessageRecordControl>("Record_mold", grid);
			r.ContainerWizard = w.gameObject;
			r.PlayerProfile_texture = Build.Add<UITexture>("PlayerProfile_texture", r.transform).gameObject;
			r.HeartMessage_text = Build.Label("HeartMessage_text", r.transform);
			r.Accept_btn = Build.Button("Accept_btn", r.transform, "btn_accept");
			return r.gameObject;
		}, 1, 400, 80);
		// These copy the generator's own grid and mold, so the wizard and the generator refer to
		// the same objects.
		w.MessageGrid = w.MessageList_panel.Grid;
		w.RecordMold = w.MessageList_panel.Mold;
		w.MessageBottom_sprite = Build.Sprite("MessageBottom_sprite", t, "bg_message_bottom");
		w.NoMessage_sprite = Build.Sprite("NoMessage_sprite", t, "img_nomessage");
		w.NoMessage_text = Build.Label("NoMessage_text", t, "No message");
		w.AcceptAll_btn = Button("AcceptAll_btn", t, 0, -250, "btn_acceptall");
		w.Close_btn = Button("Close_btn", t, 300, 250, "btn_close");
		return w;
	}

	/// <summary>The bouncer list and the team list, each a grid of bouncer records.</summary>
	static HB_Transform_Wizard Bouncers(Transform parent, GameObject[] atlases)
	{
		var w = Hidden<HB_Transform_Wizard>("Transform_Wizard", parent);
		var t = w.transform;
		w.Title_sprite = Build.Sprite("Title_sprite", t, "title_bouncer");
		// Grid calls this once per panel, so the bouncer list and the team list each get their own
		// mold.
		Func<Transform, GameObject> record = grid => HeroRecord(grid, w.gameObject, atlases);
		w.Bouncer_Panel = Grid("Bouncer_Panel", t, record, 5, 180, 160);
		w.MyTeam_Panel = Grid("MyTeam_Panel", t, record, 5, 180, 160);
		// With five columns 180 apart, starting at x -360 puts the cell centres at -360, -180, 0,
		// 180 and 360. That centres each row on the wizard.
		foreach (var panel in new[] { w.Bouncer_Panel, w.MyTeam_Panel }) panel.Grid.transform.localPosition = new Vector3(-360, 160, 0);
		w.Close_btn = Button("Close_btn", t, 440, 250, "btn_close");
		w.MyTeam_btn = Button("MyTeam_btn", t, 440, -250, "btn_myteam");
		return w;
	}

	static GameObject HeroRecord(Transform grid, GameObject container, GameObject[] atlases)
	{
		var r = Build.Add<HB_HeroRecordControl>("Record_mold", grid);
		var go = r.gameObject;
		var t = go.transform;
		// The collider is 170 by 150, ten units under the 180 by 160 cell, so neighbouring
		// records' colliders leave a gap. UIDragPanelContents passes drags on the record to the
		// panel.
		go.AddComponent<BoxCollider>().size = new Vector3(170, 150, 1);
		go.AddComponent<UIDragPanelContents>();
		r.ContainerWizard = container;
		r.HeroName_text = Build.Label("HeroName_text", t);
		r.Animal_text = Build.Label("Animal_text", t);
		r.Animal_sprite = Build.Sprite("Animal_sprite", t, CharacterSpriteLookupTable.HeroImageSprite_Map[0]);
		r.Ability_text = Build.Label("Ability_text", t);
		r.Buy_Group = Build.Object("Buy_Group", t);
		// Buy, Upgrade and Reserve share one spot at (0, -60). Buy and Upgrade each sit inside
		// their own group object, and Reserve starts hidden.
		r.Buy_btn = Button("Buy_btn", r.Buy_Group.transform, 0, -60, "btn_buy");
		r.BuyPrice_text = Build.Label("BuyPrice_text", r.Buy_Group.transform);
		r.Upgrade_Group = Build.Object("Upgrade_Group", t);
		r.Upgrade_btn = Button("Upgrade_btn", r.Upgrade_Group.transform, 0, -60, "btn_upgrade");
		r.UpgradePrice_text = Build.Label("UpgradePrice_text", r.Upgrade_Group.transform);
		r.FullUpgrade_sprite = Build.Sprite("FullUpgrade_sprite", t, "img_fullupgrade");
		r.Reserve_btn = Button("Reserve_btn", t, 0, -60, "btn_reserve");
		r.Reserve_btn.SetActive(false);
		// One cell sprite per upgrade level, 1 to 5.
		r.Level_1to5_cells_sprite = Enumerable.Range(1, 5).Select(i => Build.Sprite("Level_" + i + "_cell_sprite", t, "cell_level")).ToArray();
		r.LevelNumber_text = Build.Label("LevelNumber_text", t);
		r.LockIcon_sprite = Build.Sprite("LockIcon_sprite", t, "icon_lock");
		r.Lock_bg_sprite = Build.Sprite("Lock_bg_sprite", t, "bg_record_lock");
		r.Unlock_bg_sprite = Build.Sprite("Unlock_bg_sprite", t, "bg_record");
		r.HeroAltasCollection = atlases;
		r.SelectionBoarder_sprite = Build.Sprite("SelectionBoarder_sprite", t, "bg_record_selected");
		// Tapping the hero picks it; it lies in front of the record, whose collider drags the list.
		var region = Build.Add<HB_HeroSelectionRegion>("HeroSelection_region", t);
		region.gameObject.AddComponent<BoxCollider>().size = new Vector3(120, 80, 1);
		region.transform.localPosition = new Vector3(0, 20, -1);
		return go;
	}

	static HB_Redeem_Wizard Redeem(Transform parent)
	{
		var w = Hidden<HB_Redeem_Wizard>("Redeem_wizard", parent);
		var t = w.transform;
		// One button per ShopPowerUpType value, at x = -400 + 100 * value, e.g. value 0 at -400
		// and value 8 at 400. The sprite map is indexed by the same value, so it must cover every
		// member.
		foreach (ShopPowerUpType type in Enum.GetValues(typeof(ShopPowerUpType)))
		{
			int i = (int)type;
			var button = Button(type + "_btn", t, -400 + 100 * i, 100, ShopPowerUpSpriteName_Lib.ShopPowerUpSprite_Map[i]);
			var control = button.AddComponent<HB_ShopPowerupButtonControl>();
			control._Container = w;
			control._PowerupType = type;
			control.AmountLabel = Build.Label("Label", button.transform, "0");
			control.Background_sprite = Build.Sprite("Background_sprite", button.transform, "bg_powerup");
			// The checkmark is built hidden on every button.
			Build.Sprite("Checkmark", button.transform, "icon_checkmark").SetActive(false);
			w.PowerUp_btns.Add(button);
		}
		// The first button built is the default, so the enum needs at least one member.
		w.DefaultPowerup_btn = w.PowerUp_btns[0];
		w.Preview_sprite = Build.Sprite("Preview_sprite", t, ShopPowerUpSpriteName_Lib.ShopPowerUpSprite_Map[0]);
		w.PowerupName_text = Build.Label("PowerupName_text", t);
		w.PowerupPrice_text = Build.Label("PowerupPrice_text", t);
		w.PowerupDesc_text = Build.Label("PowerupDesc_text", t);
		w.Close_btn = Button("Close_btn", t, 440, 250, "btn_close");
		w.Start_btn = Button("Start_btn", t, 380, -250, "btn_start");
		w.Buy_btn = Button("Buy_btn", t, 0, -150, "btn_buy");
		w.Use_btn = Button("Use_btn", t, 150, -150, "btn_use");
		return w;
	}

	/// <summary>
	/// The wheel has eight regions of 45 degrees, one per power-up but the gift, in the order of
	/// ShopPowerUpType; it spins at 720 degrees a second, then slows by 360 a second each second.
	/// </summary>
	static JS_LuckyWheel_Wizard LuckyWheel(Transform parent)
	{
		var w = Hidden<JS_LuckyWheel_Wizard>("LuckyWheel_wizard", parent);
		var wheel = Build.Add<LuckyWheelBehaviour>("LuckyWheel", w.transform, b =>
		{
			b.UseCurve = false;
			b.InitialRotationVelocity = new Vector3(0, 0, 720);
			b.RotationAcceleraion = new Vector3(0, 0, -360);
		});
		wheel.gameObject.AddComponent<UISprite>().spriteName = "img_luckywheel";
		var regions = wheel.gameObject.AddComponent<KeyValueTable>();
		// Nine keys, 0, 45 and so on up to 360, map to Math.Min(i, 7). That gives regions 0 to 7,
		// and the ninth entry at 360 repeats 7 to close the last region; e.g. both 315 and 360
		// give 7.
		regions._KeyValueTable = Enumerable.Range(0, 9).Select(i => new KeyValueContent(45 * i, Math.Min(i, 7))).ToList();
		wheel.RegionSeparation = regions;
		w.LuckyWheel = wheel;
		w.Spin_btn = Button("Spin_btn", w.transform, 0, -250, "btn_spin");
		return w;
	}

	static JS_LuckyWheelResult_Wizard LuckyResult(Transform parent)
	{
		var w = Hidden<JS_LuckyWheelResult_Wizard>("LuckyResult_wizard", parent);
		w.PowerUp_Sprite = Build.Sprite("PowerUp_Sprite", w.transform, ShopPowerUpSpriteName_Lib.ShopPowerUpSprite_Map[0]);
		w.PowerUp_text = Build.Label("PowerUp_text", w.transform);
		w.Ok_btn = Button("Ok_btn", w.transform, 0, -200, "btn_ok");
		return w;
	}

	static HB_Setting_Wizard Setting(Transform parent)
	{
		var w = Hidden<HB_Setting_Wizard>("Setting_wizard", parent);
		var t = w.transform;
		// The credit wizard is a hidden child of the setting wizard, so it lives and hides inside
		// it.
		var credit = Hidden<HB_Credit_Wizard>("Credit_wizard", t);
		Build.Sprite("Credit_sprite", credit.transform, "img_credit");
		credit.Close_btn = Button("Close_btn", credit.transform, 300, 250, "btn_close");
		w.Credit_wizard = credit;
		w.BGM_sprite = Build.Sprite("BGM_sprite", t, "title_music");
		// The three switches stack 80 apart at y 100, 20 and -60, and each starts with the
		// "btn_on" sprite.
		w.BGM_OnOff_btn = Button("BGM_OnOff_btn", t, 100, 100, "btn_on");
		w.SFX_sprite = Build.Sprite("SFX_sprite", t, "title_sound");
		w.SFX_OnOff_btn = Button("SFX_OnOff_btn", t, 100, 20, "btn_on");
		w.LiveMsg_sprite = Build.Sprite("LiveMsg_sprite", t, "title_message");
		w.LiveMsg_OnOff_btn = Button("LiveMsg_OnOff_btn", t, 100, -60, "btn_on");
		w.Close_btn = Button("Close_btn", t, 300, 250, "btn_close");
		w.Logout_btn = Button("Logout_btn", t, -120, -200, "btn_logout");
		w.Credit_btn = Button("Credit_btn", t, 120, -200, "btn_credit");
		return w;
	}

	/// <summary>A shop of five packs, priced and sold through the transactions of its buy mode.</summary>
	static HB_IAP_Wizard Shop(string name, Transform parent, HB_IAP_BuyMode mode)
	{
		var w = Hidden<HB_IAP_Wizard>(name, parent);
		var t = w.transform;
		w.BuyMode = mode;
		w.Close_btn = Button("Close_btn", t, 440, 250, "btn_close");
		w.Request_btn = Button("Request_btn", t, 0, -250, "btn_request");
		// Five choices at x -400, -200, 0, 200 and 400. Each keeps its own item index, 0 to 4.
		for (int i = 0; i < 5; i++)
		{
			var choice = Build.Add<HB_IAP_Choice>("Choice_" + i, t);
			choice.transform.localPosition = new Vector3(-400 + 200 * i, 0, 0);
			Build.Field(choice, "IapItemIndex", i);
			choice.ContainerWizard = w.gameObject;
			choice.ExtraBonus_text = Build.Label("ExtraBonus_text", choice.transform);
			// The icon name joins the mode and the index, e.g. "icon_BuyCoin_2" for the third coin
			// pack.
			choice.ItemIcon_sprite = Build.Sprite("ItemIcon_sprite", choice.transform, "icon_" + mode + "_" + i);
			choice.PriceValue_text = Build.Label("PriceValue_text", choice.transform);
			// The egg shop shows a money icon; the coin and heart shops show an egg icon.
			choice.PayType_sprite = Build.Sprite("PayType_sprite", choice.transform, mode == HB_IAP_BuyMode.BuyEgg ? "icon_money" : "icon_egg");
			choice.Buy_btn = Button("Buy_btn", choice.transform, 0, -80, "btn_buy");
			w.HB_IAP_Choices.Add(choice);
		}
		return w;
	}
}
