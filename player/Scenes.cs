// The scenes as the editor held them: objects, components and the links between them; art is blank placeholder.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene as a tree of GameObjects under a few roots and assigns every serialized field
/// the game components read, then leaves the remaining gaps to Fill.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// An unknown name prints an error and returns before Fill, so no objects at all are created
	/// for it. Fill runs last, so it only sees fields the scene builder left null.
	/// </summary>
	public static void Build(string name)
	{
		switch (name)
		{
			case "Main_Menu": MainMenu(); break;
			case "Game": Game(); break;
			case "Gesture": Gesture(); break;
			case "FingerLine": FingerLine(); break;
			default: Console.WriteLine("[error] no scene " + name); return;
		}
		Fill();
	}

	/// <summary>
	/// SetParent is called with worldPositionStays false, so a child keeps its local position,
	/// which is zero for a new object. Deactivation happens after parenting, and the tag is set
	/// only when one is passed.
	/// </summary>
	static GameObject Go(string name, Transform parent, bool active = true, string tag = null)
	{
		var g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		if (!active) g.SetActive(false);
		if (tag != null) g.tag = tag;
		return g;
	}

	/// <summary>
	/// Creates a named object and returns the one component added to it, not the object.
	/// </summary>
	static T C<T>(string name, Transform parent, bool active = true) where T : Component => Go(name, parent, active).AddComponent<T>();

	/// <summary>
	/// The Text gets its string at build time, so labels such as "GAME OVER" show without any game
	/// code running.
	/// </summary>
	static Text Lbl(string name, Transform parent, string text = "", bool active = true)
	{
		var t = C<Text>(name, parent, active);
		t.text = text;
		return t;
	}

	/// <summary>
	/// Returns the Button's Transform rather than the Button, because the Dialog and GAME fields it
	/// feeds are typed Transform. The caption lives on a child named "label".
	/// </summary>
	static Transform Btn(string name, Transform parent, string label, bool active = true)
	{
		var b = C<Button>(name, parent, active);
		Lbl("label", b.transform, label);
		return b.transform;
	}

	/// <summary>
	/// Names are the prefix plus the index, so Sprites("power", 7) yields power0 through power6.
	/// </summary>
	static Sprite[] Sprites(string name, int n) => Enumerable.Range(0, n).Select(i => new Sprite { name = name + i }).ToArray();

	// Every still-empty public field of an engine type gets a child object of its own named after the field
	// (Transform/GameObject: a closed panel; a component: an active child holding it); a Sprite field a blank sprite.
	static void Fill()
	{
		// Only components from the assembly that holds GAME are examined; engine components such
		// as Text or Camera are skipped.
		foreach (var o in Engine.Objects)
			foreach (var c in o.GetComponents<MonoBehaviour>())
			{
				if (c.GetType().Assembly != typeof(GAME).Assembly) continue;
				foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					var ft = f.FieldType;
					// Fields that are already set, arrays, and field types outside the engine
					// assembly (strings, numbers, game classes) are left alone. This is why the
					// builders must assign arrays and game-type fields themselves.
					if (f.GetValue(c) != null || ft.IsArray || ft.Assembly != typeof(GameObject).Assembly) continue;
					if (ft == typeof(Sprite)) f.SetValue(c, new Sprite { name = f.Name });
					else if (ft == typeof(GameObject)) f.SetValue(c, Go(f.Name, o.transform, false));
					else if (ft == typeof(Transform)) f.SetValue(c, Go(f.Name, o.transform, false).transform);
					else if (typeof(Component).IsAssignableFrom(ft)) f.SetValue(c, Go(f.Name, o.transform).AddComponent(ft));
				}
			}
	}

	/// <summary>
	/// Set by Common and read by the builders that run after it. Gesture and FingerLine never call
	/// Common, so in those scenes these keep whatever an earlier build left.
	/// </summary>
	static Transform canvas, handler, prefabs;

	/// <summary>
	/// Must run first in MainMenu and Game. The Prefabs root is created inactive so every template
	/// under it stays hidden; Session.Place finds templates by that parent's name.
	/// </summary>
	static void Common()
	{
		Go("Main Camera", null, tag: "MainCamera").AddComponent<Camera>();
		var h = Go("CanvasHandler", null, tag: "CanvasHandler");
		h.AddComponent<CanvasHandler>();
		h.AddComponent<Sound_Engine>();
		handler = h.transform;
		canvas = Go("Canvas", null).transform;
		prefabs = Go("Prefabs", null, false).transform;
	}

	/// <summary>
	/// The dialog starts closed and shows all three buttons; Dialog.initDialog chooses which of
	/// them are visible.
	/// </summary>
	static Dialog MakeDialog()
	{
		var d = C<Dialog>("Dialog", canvas, false);
		d.message_txt = Lbl("message_txt", d.transform);
		d.yes_btn = Btn("yes_btn", d.transform, "YES");
		d.no_btn = Btn("no_btn", d.transform, "NO");
		d.ok_btn = Btn("ok_btn", d.transform, "OK");
		return d;
	}

	/// <summary>
	/// Only the "setting" sub-panel starts open; audio, help and credit start closed. The three
	/// help animations go under the hidden Prefabs root rather than under Settings.
	/// </summary>
	static Transform MakeSettings()
	{
		var op = C<Option>("Settings", canvas, false);
		var t = op.transform;
		op.setting = Go("setting", t).transform;
		Lbl("title", op.setting, "SETTINGS");
		op.login_txt = Lbl("login_txt", op.setting);
		op.audioSetting = Go("audioSetting", t, false).transform;
		Lbl("title", op.audioSetting, "AUDIO");
		op.music_txt = Lbl("music_txt", op.audioSetting);
		op.sfx_txt = Lbl("sfx_txt", op.audioSetting);
		var help = C<Help>("help", t, false);
		op.help = help.transform;
		help.anim_parent = Go("anim_parent", help.transform).transform;
		help.title = Lbl("title", help.transform);
		// Each help animation is an inactive object under Prefabs that holds only an Animator.
		help.anims = Enumerable.Range(0, 3).Select(i => { var a = Go("help_anim_" + i, prefabs, false); a.AddComponent<Animator>(); return a; }).ToArray();
		op.credit = Go("credit", t, false).transform;
		Lbl("title", op.credit, "CREDITS");
		return t;
	}

	/// <summary>
	/// The "ALL MISSIONS CLEARED" label starts hidden. The reward text is stored as a Transform, so
	/// its Text is reached only through that object.
	/// </summary>
	static Mission MakeMission()
	{
		var m = C<Mission>("Mission", canvas, false);
		m.title_txt = Lbl("title_txt", m.transform);
		m.level_txt = Lbl("level_txt", m.transform);
		m.allLevel = Lbl("allLevel", m.transform, "ALL MISSIONS CLEARED", false);
		m.reward = Go("reward", m.transform).transform;
		m.reward_txt = Lbl("reward_txt", m.reward).transform;
		return m;
	}

	/// <summary>
	/// SHOP_MENU and IAPShop share one object. A single coin label is handed to SHOP_MENU, PU_Shop,
	/// IAPShop and AdsShop, so a coin change made through any of them appears in the same place.
	/// </summary>
	static Transform MakeShop(Dialog dialog, Mission mission)
	{
		var sm = C<SHOP_MENU>("Shop", canvas, false);
		var iap = sm.gameObject.AddComponent<IAPShop>();
		var t = sm.transform;
		sm.coin_txt = Lbl("coin_txt", t);

		var ps = C<PU_Shop>("shop_powerup", t, false);
		sm.shop_powerup = ps.transform;
		ps.PUname = Lbl("PUname", ps.transform);
		ps.PUDescription = Lbl("PUDescription", ps.transform);
		ps.buttonBuy = Go("buttonBuy", ps.transform).transform;
		ps.buyPrice = Lbl("buyPrice", ps.buttonBuy);
		// buttonUpgrade carries an Image, unlike buttonBuy, which is a bare object.
		ps.buttonUpgrade = C<Image>("buttonUpgrade", ps.transform).transform;
		ps.upgradePrice = Lbl("upgradePrice", ps.buttonUpgrade);
		ps.PU_slot = Go("PU_slot", ps.transform, false).transform;
		Lbl("stock", ps.PU_slot);
		// Seven sprites, matching the seven power-up buttons and icons built in Game.
		ps.power = Sprites("power", 7).ToList();
		ps.coinTxt = sm.coin_txt;
		ps.shop_menu = sm;
		ps.mission = mission;
		// PU_Shop and AdsShop get the dialog's Transform, while PU_List in Game gets the Dialog
		// component itself.
		ps.Dialog = dialog.transform;

		sm.shop_coin = Go("shop_coin", t, false).transform;
		Lbl("title", sm.shop_coin, "COIN SHOP");
		iap.Dialog = dialog.transform;
		iap.coin_txt = sm.coin_txt;

		var ads = C<AdsShop>("shop_ads", t, false);
		sm.shop_ads = ads.transform;
		Lbl("title", ads.transform, "FREE COINS");
		ads.reward_txt = Lbl("reward_txt", ads.transform);
		ads.video_txt = Lbl("video_txt", ads.transform);
		ads.dailyBonus_btn = Go("dailyBonus_btn", ads.transform).transform;
		ads.watchVideo_btn = Go("watchVideo_btn", ads.transform).transform;
		// One REMOVE ADS button is shared by AdsShop and IAPShop, so both act on the same object.
		ads.adsRemoval_btn = iap.adsRemoval_btn = Btn("adsRemoval_btn", ads.transform, "REMOVE ADS");
		ads.Dialog = dialog.transform;
		ads.coin_txt = sm.coin_txt;
		return t;
	}

	/// <summary>
	/// The main menu has no GAME object. Main_Menu reaches the Splash, Settings, Shop and Dialog
	/// panels through its fields, all of which start closed.
	/// </summary>
	static void MainMenu()
	{
		Common();
		var m = C<Main_Menu>("Main_Menu", canvas);
		m.canvas = canvas;
		m.canvasHandler = handler;
		m.Splash = Go("Splash", canvas, false).transform;
		Lbl("title", m.Splash, "SPLASH");
		var dialog = MakeDialog();
		m.Settings = MakeSettings();
		// The mission panel is built only so the power-up shop can hold a reference to it; nothing
		// else in this scene keeps it.
		m.Shop = MakeShop(dialog, MakeMission());
		m.Dialog = dialog.transform;
	}

	/// <summary>
	/// Builds a hidden enemy template under Prefabs. Only RobotX, built with qmark true, shows the
	/// "?" label; the smoke, blow, electric and shock effects start closed.
	/// </summary>
	static Transform Robot(string name, bool qmark)
	{
		var m = C<MOMON>(name, prefabs, false);
		var t = m.transform;
		t.gameObject.AddComponent<Image>();
		// The Animator gets one event, keyed to onDestroy at 0.5 and naming Destroytimer.
		t.gameObject.AddComponent<Animator>().AddEvent("onDestroy", 0.5f, "Destroytimer");
		m.MOMON_SOAL = Lbl("MOMON_SOAL", t);
		m.MOMON_Q_MARK = Lbl("MOMON_Q_MARK", t, "?", qmark);
		m.MOMON_SOAL_2 = Lbl("MOMON_SOAL_2", t);
		m.smoke = Go("smoke", t, false).transform;
		m.blow = Go("blow", t, false).transform;
		m.electricAnim = Go("electricAnim", t, false).transform;
		m.shock = Go("shock", t, false).transform;
		return t;
	}

	/// <summary>
	/// Builds the play scene around GAME. Tutorial, QTE_controller, PU_List and the shop all get
	/// references to the same objects GAME holds, so they act on one shared set of panels and
	/// templates.
	/// </summary>
	static void Game()
	{
		Common();
		// The GameControl tag and this object's Transform are what QTE_controller receives as
		// gamecontrol.
		var g = Go("GameControl", null, tag: "GameControl").AddComponent<GAME>();
		g.gameObject.AddComponent<CameraShake>();
		// The canvas carries a LineRenderer, so Session.Show prints the canvas's line positions
		// whenever it has any.
		canvas.gameObject.AddComponent<LineRenderer>();
		g.canvas = canvas;
		g.canvasHandler = handler;
		// The background Image is built early because Ingame_PU.background needs it further down.
		var bg = C<Image>("background", canvas);

		// Three enemy templates under Prefabs; Tutorial is handed the same three later.
		g.enemyPrefabs = Robot("Robot", false);
		g.enemyXPrefabs = Robot("RobotX", true);
		g.enemyArmorPrefabs = Robot("RobotArmor", false);
		var combo = C<Text>("combo", prefabs, false);
		g.combo_prefabs = combo.transform;
		g.particleBlast = C<ParticleSystem>("particleBlast", prefabs);
		var pu = C<Power_Up>("Power_Up", prefabs, false);
		pu.POWER_SOAL = Lbl("POWER_SOAL", pu.transform);
		// The bonus template's Animator gets two events keyed to onOpen, naming setQTE at 0.5 and
		// destroy at 1.
		var qb = C<qte_bonus>("qte_bonus", prefabs, false).gameObject.AddComponent<Animator>();
		qb.AddEvent("onOpen", 0.5f, "setQTE");
		qb.AddEvent("onOpen", 1f, "destroy");
		C<TestAnim>("TestAnim", prefabs, false).gameObject.AddComponent<Animator>();

		var hero = C<Hero>("HeroChar", canvas);
		hero.gameObject.AddComponent<Animator>();
		hero.gameObject.AddComponent<Image>();
		// The hero sits at local y -700 and the enemy parent at local y 1000, so enemies start
		// 1700 canvas units above the hero.
		hero.transform.localPosition = new Vector3(0, -700, 0);
		g.HeroChar = hero.transform;
		g.Enemy_Parent = Go("Enemy_Parent", canvas).transform;
		g.Enemy_Parent.localPosition = new Vector3(0, 1000, 0);
		g.powerup_parent = Go("powerup_parent", canvas).transform;
		g.effect = Go("effect", canvas).transform;
		g.particleEffect = Go("particleEffect", canvas).transform;
		g.combo_parent = Go("combo_parent", canvas).transform;
		g.Burn_Effect = Go("Burn_Effect", canvas, false).transform;
		C<Animator>("burn", g.Burn_Effect);
		g.ScoreBoard = Lbl("ScoreBoard", canvas).transform;
		g.coins_text = Lbl("coins_text", canvas);
		g.combo_Trans_timer = C<Image>("combo_Trans_timer", canvas).transform;
		g.pause_btn = C<Button>("pause_btn", canvas);
		g.last_digit = Go("last_digit", canvas, false).transform;
		g.persistent_path = Lbl("persistent_path", canvas);
		g.debug = Lbl("debug", canvas);

		// InputGestures is an InputCreate. Its path label is the same Text as
		// GAME.persistent_path, so both write to one label.
		var ih = Go("InputHandler", canvas);
		var ig = ih.AddComponent<InputGestures>();
		ih.AddComponent<DataGestures>();
		ih.AddComponent<Camera>();
		ig.path = g.persistent_path;
		g.InputHandler = ih.transform;
		g.result = Go("result", canvas, false).transform;

		var ipu = C<Ingame_PU>("Ingame_PU", canvas);
		g.Ingame_PU = ipu.transform;
		ipu.background = bg;
		// Three power-up slots start closed; each has an icon, a hidden fill image and a hidden
		// timer label.
		ipu.slot = Enumerable.Range(0, 3).Select(i =>
		{
			var s = C<Button>("slot_" + i, ipu.transform, false).transform;
			C<Image>("icon", s);
			C<Image>("fill", s, false);
			Lbl("timer", s, "", false);
			return s;
		}).ToArray();
		// Seven icons, matching the seven PU_btn entries and the seven shop sprites.
		ipu.PU_icon = Sprites("PU_icon", 7);
		ipu.boostBtn = C<Button>("boostBtn", ipu.transform, false).transform;
		ipu.boostTxt = Lbl("boostTxt", ipu.boostBtn);
		ipu.priceTxt = Lbl("priceTxt", ipu.boostBtn);
		ipu.ImageAnimation = C<Image>("ImageAnimation", ipu.transform, false);

		// The whole QTE layer starts closed, and every part of it is closed too, so nothing shows
		// until the game opens it.
		var q = g.QTE_Layer = Go("QTE_Layer", canvas, false).transform;
		g.QTE_timer_bg = Go("QTE_timer_bg", q, false).transform;
		g.QTE_timer = C<Image>("QTE_timer", q, false).transform;
		g.QTE_question_bg = Go("QTE_question_bg", q, false).transform;
		g.QTE_Question = Lbl("QTE_Question", q, "", false);
		g.QTE_Trans_Count = Go("QTE_Trans_Count", q, false).transform;
		// The five markers are active themselves but hidden by their closed parent.
		for (int i = 0; i < 5; i++) C<Image>("marker_" + i, g.QTE_Trans_Count);
		g.QTE_right = Go("QTE_right", q, false).transform;
		g.QTE_wrong = Go("QTE_wrong", q, false).transform;
		g.QTE_rightBtn = Btn("QTE_rightBtn", q, "TRUE", false);
		g.QTE_wrongBtn = Btn("QTE_wrongBtn", q, "FALSE", false);
		// The QTE animation points back at GAME through gamecontrol. Its events carry no state
		// name and name set_QTE at 1 and destroy at 1.5.
		var qc = C<QTE_controller>("QTE_anim", canvas, false);
		qc.gamecontrol = g.transform;
		var qa = qc.gameObject.AddComponent<Animator>();
		qa.AddEvent(null, 1f, "set_QTE");
		qa.AddEvent(null, 1.5f, "destroy");
		g.QTE_anim = qc.transform;

		// Same dialog, mission, settings and shop as the main menu. Here the mission is also held
		// by GAME, so GAME and the power-up shop share one panel.
		var dialog = MakeDialog();
		g.Dialog = dialog.transform;
		var mission = g.mission = MakeMission();
		g.Settings = MakeSettings();
		g.Shop = MakeShop(dialog, mission);

		// Because MakeShop returns a Transform, the SHOP_MENU is recovered with GetComponent.
		var pl = C<PU_List>("PU_Picker", canvas, false);
		g.PU_Picker = pl.transform;
		pl.coin_text = Lbl("coin_text", pl.transform);
		pl.shopmenu = g.Shop.GetComponent<SHOP_MENU>();
		pl.dialog = dialog;
		// Each of the seven buttons has an icon, a hidden stock badge holding a count label, and a
		// price label.
		pl.PU_btn = Enumerable.Range(0, 7).Select(i =>
		{
			var b = C<Button>("PU_btn_" + i, pl.transform).transform;
			b.gameObject.AddComponent<Image>();
			C<Image>("icon", b);
			Lbl("count", C<Image>("stock", b, false).transform);
			Lbl("price", b);
			return b;
		}).ToArray();

		// The tutorial uses GAME's own templates, enemy parent, input handler and QTE parts rather
		// than copies, so its actions affect the live game objects.
		var tu = C<Tutorial>("Tutorial", canvas, false);
		g.tutorial = tu.transform;
		tu.top_bar = Go("top_bar", tu.transform, false).transform;
		tu.bot_bar = Go("bot_bar", tu.transform, false).transform;
		tu.enemyPrefabs = g.enemyPrefabs;
		tu.enemyX = g.enemyXPrefabs;
		tu.enemyArmor = g.enemyArmorPrefabs;
		tu.Enemy_Parent = g.Enemy_Parent;
		tu.InputHandler = g.InputHandler;
		tu.QTE_layer = g.QTE_Layer;
		tu.QTE_timer = g.QTE_timer;
		tu.QTE_Trans_Count = g.QTE_Trans_Count;
		tu.QTE_soal = g.QTE_Question.transform;
		// The tutorial's dialogs and markers, each captioned with its name.
		foreach (var f in typeof(Tutorial).GetFields().Where(f => f.FieldType == typeof(Transform) && f.GetValue(tu) == null))
			f.SetValue(tu, Lbl(f.Name, tu.transform, f.Name == "panel" ? "" : f.Name, false).transform);

		// The Game Over panel starts closed and holds the score, rank and share objects.
		var go = g.Game_Over = Go("Game_Over", canvas, false).transform;
		Lbl("title", go, "GAME OVER");
		g.Total_Score_txt = Lbl("Total_Score_txt", go).transform;
		g.rank_text = Lbl("rank_text", go).transform;
		var share = C<Share>("share", go);
		// Share's GUITexture is added but disabled.
		share.gameObject.AddComponent<GUITexture>().enabled = false;
		g.alpha_gameover = Go("alpha_gameover", canvas, false).transform;
		g.Pause = Go("Pause", canvas, false).transform;
		Lbl("title", g.Pause, "PAUSE");
	}

	/// <summary>
	/// Builds a gesture-recording scene without Common, so it has no canvas, handler or Prefabs
	/// root. Its one object is tagged MainCamera and has its own Camera.
	/// </summary>
	static void Gesture()
	{
		var g = Go("InputCreate", null, tag: "MainCamera");
		var ic = g.AddComponent<InputCreate>();
		g.AddComponent<DataGestures>();
		g.AddComponent<Camera>();
		g.AddComponent<GUITexture>().enabled = false;
		ic.path = Lbl("path", g.transform);
		ic.inputName = C<InputField>("inputName", g.transform);
	}

	/// <summary>
	/// A minimal scene: a single object tagged MainCamera that holds FingerLine and a Camera.
	/// </summary>
	static void FingerLine()
	{
		var g = Go("FingerLine", null, tag: "MainCamera");
		var f = g.AddComponent<FingerLine>();
		f.lineRenderer = g.GetComponent<LineRenderer>();
		g.AddComponent<Camera>();
	}
}
