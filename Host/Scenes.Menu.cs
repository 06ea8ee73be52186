// The menu's scenes: 2MenuNGui (the UIMenu object, its pages and widgets, the store window),
// 4LoadingToGame (the loading page and its tips) and 0EsciConAd (the exit ad).
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>A new child holding one component, returned.</summary>
		static T W<T>(GameObject parent, string name) where T : Component
		{
			return Obj(name, parent, null, typeof(T)).GetComponent<T>();
		}

		/// <summary>A sprite that is an NGUI button sending `function` to `target`.</summary>
		static UISprite Btn(GameObject parent, string name, GameObject target, string function, int id = -1)
		{
			UISprite s = W<UISprite>(parent, name);
			Button(s.gameObject, target, function);
			if (id >= 0) s.gameObject.AddComponent<ElementId>().myId = id;
			return s;
		}

		static UIToggle Toggle(GameObject parent, string name, MonoBehaviour target, string function, bool on, int group = 0)
		{
			UIToggle t = W<UIToggle>(parent, name);
			t.startsActive = on;
			t.group = group;
			t.activeSprite = W<UISprite>(t.gameObject, "check");
			if (target != null) t.onChange.Add(new EventDelegate(target, function));
			return t;
		}

		// ---- 2MenuNGui ----

		static void BuildMenu()
		{
			GameObject root = Obj("UIRoot", null, null, typeof(UIRoot));
			Obj("Camera", root, "MainCamera", typeof(Camera));
			GameObject store = Obj("SoomlaWindow", null, null, typeof(SoomlaWindow));
			// Prefabs wait under an inactive holder, out of the scene as assets are; their copies are live.
			GameObject assets = Obj("Prefabs");
			assets.SetActive(false);
			AudioSource music = W<AudioSource>(assets, "MusicaIntro");
			music.tag = "MusicaIntro";
			music.clip = new AudioClip();
			music.loop = true;

			GameObject ui = Obj("UIMenu", root);
			var mm = ui.AddComponent<MenuManager>();
			mm.musicPrefab = music.gameObject;
			// its own object: MenuManager sends it "ShowAd", a name MenuManager answers too
			mm.bannerCaller = Obj("bannerCaller", ui);
			Add<MenuBannerCaller>(mm.bannerCaller);
			mm.storeObj = store;
			mm.btnBack = Btn(ui, "btnBack", ui, "OnBackPress").gameObject;
			mm.btnMenu = Btn(ui, "btnMenu", ui, "OnBackPress").gameObject;
			mm.frecciaSin = Btn(ui, "frecciaSin", ui, "OnPrev").gameObject;
			mm.frecciaDx = Btn(ui, "frecciaDx", ui, "OnNext").gameObject;

			// the start page
			GameObject page = (mm.pageMenu = W<UIPanel>(ui, "pageMenu")).gameObject;
			mm.mode_story = Btn(page, "mode_story", ui, "OnStoryMode");
			mm.mode_infinity = Btn(page, "mode_infinity", ui, "OnInfinityMode");
			mm.btn_turbo = Btn(page, "btn_turbo", ui, "OnTurboMode");
			mm.sp_turbo = W<UISprite>(page, "sp_turbo");
			(mm.label_LockedTurbo = W<UILabel>(page, "label_LockedTurbo")).text = "LOCKED";
			mm.btn_extreme = Btn(page, "btn_extreme", ui, "OnExtremeMode");
			mm.sp_extreme = W<UISprite>(page, "sp_extreme");
			(mm.label_LockedExtreme = W<UILabel>(page, "label_LockedExtreme")).text = "LOCKED";
			Btn(page, "btnHelp", ui, "OnHelpPress");
			Btn(page, "btnOptions", ui, "OnOptionPress");
			Btn(page, "btnCredits", ui, "OnCreditsPress");
			Btn(page, "btnScores", ui, "OnScoresPress");
			mm.storeBtn = Btn(page, "storeBtn", ui, "OnStorePress");

			// options
			page = (mm.pageOptions = W<UIPanel>(ui, "pageOptions")).gameObject;
			W<UISlider>(page, "volume").onChange.Add(new EventDelegate(mm, "OnVolumeSliderChange"));
			mm.checkShowTutorial = Toggle(page, "checkShowTutorial", mm, "OnTutorialPress", true);
			Toggle(page, "checkVibration", mm, "OnVibrationPress", true);
			UIToggle left = Toggle(page, "checkSin", null, null, false, 1), centre = Toggle(page, "checkCentro", null, null, true, 1),
				right = Toggle(page, "checkDx", null, null, false, 1);
			var altar = ui.AddComponent<AltarPositioner>(); // after its toggles, so it starts after them
			(altar.checkSin, altar.checkCentro, altar.checkDx) = (left, centre, right);
			left.onChange.Add(new EventDelegate(altar, "OnAltarLeftPress"));
			centre.onChange.Add(new EventDelegate(altar, "OnAltarCenterPress"));
			right.onChange.Add(new EventDelegate(altar, "OnAltarRightPress"));
			altar.labelAltar = W<UILabel>(page, "labelAltar");
			altar.click_vibration = mm.click_vibration = W<AudioSource>(ui, "click_vibration");

			// credits
			page = (mm.pageCredits = W<UIPanel>(ui, "pageCredits")).gameObject;
			ui.AddComponent<MenuCredits>();
			Btn(page, "btnSolvilor", ui, "OnSolvilorClick");
			Btn(page, "btnMoffee", ui, "OnMoffeeClick");
			Btn(page, "btnSyvovio", ui, "OnSyvovioClick");

			// game modes and help
			page = (mm.pageGameModes = W<UIPanel>(ui, "pageGameModes")).gameObject;
			mm.arrTabs = new UISprite[4];
			for (int i = 0; i < 4; i++) mm.arrTabs[i] = Btn(page, "tab" + i, ui, "OnModePress", i);
			mm.gmode_testo = W<UILabel>(page, "gmode_testo");
			mm.btnHowTo = Btn(page, "btnHowTo", ui, "OnShowHands");
			page = (mm.pageHelp = W<UIPanel>(ui, "pageHelp")).gameObject;
			mm.labelHowTo = W<UILabel>(page, "labelHowTo");
			mm.schermataHowToSp = W<UISprite>(page, "schermataHowToSp");
			mm.frasiHelp = new[] {
				"TAP THE LEFT SIDE OF THE SCREEN TO JUMP", "TAP THE LEFT SIDE AGAIN IN THE AIR FOR A DOUBLE JUMP",
				"TAP THE RIGHT SIDE TO ATTACK THE MONSTERS", "HOLD THE RIGHT SIDE FOR A THRUST THAT BREAKS THE SPIKES",
				"COLLECT GEMS: THEY BECOME CREDITS", "DRINK THE GREEN BOTTLES, AVOID THE BLACK ONES",
				"TAKE THE BONUSES: ARMOURS, SHIELDS AND HEARTS", "PAUSE THE GAME HERE" };
			mm.labelHowTo.text = mm.frasiHelp[0];
			mm.schermateHowTo = new string[8];
			for (int i = 0; i < 8; i++) mm.schermateHowTo[i] = "howto_0" + (i + 1);

			// hero choice, map and the chapter's levels
			mm.pageCharaSel = W<UIPanel>(ui, "pageCharaSel");
			mm.pageChara01 = W<UIPanel>(ui, "pageChara01");
			Btn(mm.pageChara01.gameObject, "hero", ui, "OnCharaConfirm", 0);
			mm.pageChara02 = W<UIPanel>(ui, "pageChara02");
			Btn(mm.pageChara02.gameObject, "hero", ui, "OnCharaConfirm", 1);
			mm.pageMappa = W<UIPanel>(ui, "pageMappa");
			Btn(mm.pageMappa.gameObject, "chapter1", ui, "OnLevel01");
			page = (mm.pageLevel01 = W<UIPanel>(ui, "pageLevel01")).gameObject;
			for (int i = 0; i < 15; i++) // the flag, then skulls and towers in turn, as MenuManager lists them
			{
				UISprite m = Btn(page, i == 0 ? "l01_bandiera" : (i % 2 == 1 ? "l01_skull" : "l01_torre") + (i + 1) / 2, ui, "OnPressTorriW1", i);
				if (i % 2 == 1) m.spriteName = "miniSkull";
				typeof(MenuManager).GetField(m.name).SetValue(mm, m);
			}
			mm.btnStart = W<UIImageButton>(page, "btnStart");
			Button(mm.btnStart.gameObject, ui, "OnNewGame");
			(mm.credits = W<UILabel>(page, "credits")).text = "CREDITS";
			mm.creditsN = W<UILabel>(page, "creditsN");

			// stats
			var stats = ui.AddComponent<MenuStats>();
			stats.myBest = W<UILabel>((mm.pageSt_MyBest = W<UIPanel>(ui, "pageSt_MyBest")).gameObject, "myBest");
			stats.gameStats = W<UILabel>((mm.pageSt_stats = W<UIPanel>(ui, "pageSt_stats")).gameObject, "gameStats");
			stats.gameAchivements = W<UILabel>((mm.pageSt_achiv = W<UIPanel>(ui, "pageSt_achiv")).gameObject, "gameAchivements");

			// the share pages, whose gems go into the stats (MenuStats.updateGameStats on UIMenu)
			var share = Obj("share", mm.pageMenu.gameObject).AddComponent<ShareBtns>();
			share.gameStats = ui;
			share.labelFb = W<UILabel>(Btn(share.gameObject, "btnFb", share.gameObject, "OnShareFb").gameObject, "labelFb");
			share.labelGPlus = W<UILabel>(Btn(share.gameObject, "btnGPlus", share.gameObject, "OnShareGPlus").gameObject, "labelGPlus");
			share.labelTwitter = W<UILabel>(Btn(share.gameObject, "btnTwitter", share.gameObject, "OnShareTwitter").gameObject, "labelTwitter");
			share.labelFb.text = share.labelGPlus.text = share.labelTwitter.text = "+200 GEMS";
			Fill(share);

			// the quit dialog and the cheat notice
			page = (mm.panelQuit = W<UIPanel>(ui, "panelQuit")).gameObject;
			mm.bgQuit = W<UISprite>(page, "bgQuit");
			mm.bgQuit.height = 400;
			Btn(page, "btnYes", ui, "OnYesPress");
			Btn(page, "btnNo", ui, "OnNoPress");
			page = (mm.panelCheater = W<UIPanel>(ui, "panelCheater")).gameObject;
			mm.txtCheater = W<UILabel>(page, "txtCheater");
			Btn(page, "btnContinue", ui, "onPressContinueCheater");

			Fill(mm);
			(mm.chooseHero.text, mm.labelChapter.text) = ("CHOOSE YOUR HERO", "CHAPTER 1");
			foreach (UIWidget w in new UIWidget[] { mm.chooseHero, mm.titoloWorld, mm.labelChapter, mm.titoloCapitolo, mm.titoloStats,
				mm.labelStats, mm.greca1, mm.greca2, mm.titoloHelp, mm.labelHowTo, mm.manoDx01, mm.manoDx02, mm.manoSin01, mm.manoSin02 })
				w.alpha = 0;
		}

		// ---- 4LoadingToGame ----

		static void BuildLoading()
		{
			GameObject root = Obj("UIRoot", null, null, typeof(UIRoot));
			Obj("Camera", root, "MainCamera", typeof(Camera));
			var loading = Add<LoadingGame>(Obj("LoadingGame", root));
			loading.sfxZeel.clip = new AudioClip();
			loading.label.text = "LOADING";
			loading.arrTips = new[] {
				"LEFT TAP: JUMP", "RIGHT TAP: ATTACK", "HOLD THE RIGHT SIDE TO BREAK THE SPIKES",
				"GEMS TURN INTO CREDITS AT THE END OF A RUN", "A SECOND LEFT TAP IN THE AIR IS A DOUBLE JUMP" };
		}

		// ---- 0EsciConAd ----

		static void BuildExit()
		{
			Obj("EsciBanner", null, null, typeof(EsciBanner));
		}
	}
}
