// The scenes the game loads, one builder each: the objects, names and tags the scripts look up,
// the game's components, and the inspector values they need (placeholder art and sounds).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Holds one builder per scene, plus the helpers they share. Each builder makes its objects in
	/// code: names, tags and parent paths that the game's scripts and the host's commands look up,
	/// then the scripts and the inspector values they read. Program.Main calls RegisterAll before
	/// it loads 1GameIntro, so every name below is registered before any scene loads.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Pairs each scene name with its builder; these strings must match the names the game and
		/// Program pass to Engine.LoadScene.
		/// </summary>
		public static void RegisterAll()
		{
			Engine.RegisterScene("1GameIntro", BuildIntro);
			Engine.RegisterScene("2MenuNGui", BuildMenu);
			Engine.RegisterScene("4LoadingToGame", BuildLoading);
			Engine.RegisterScene("0EsciConAd", BuildExit);
			Engine.RegisterScene("5Game_WORLD1", BuildGame);
			Engine.RegisterScene("7GameWin", BuildWin);
		}

		// ---- helpers ----

		/// <summary>A new object under a parent, with a tag and components.</summary>
		public static GameObject Obj(string name, GameObject parent = null, string tag = null, params Type[] components)
		{
			// The components in the array are added as the object is made, before its parent and
			// tag are set on the next lines.
			var go = new GameObject(name, components);
			// Setting transform.parent keeps the child's world position, so a caller that wants
			// the child on its parent resets localPosition, as Fill does.
			if (parent != null) go.transform.parent = parent.transform;
			// A null tag leaves the object untagged. Objects found by tag (MainCamera, Player,
			// GestoreLivelli and the rest) rely on this being set.
			if (tag != null) go.tag = tag;
			return go;
		}

		/// <summary>Adds a component and fills its null public engine/NGUI fields with new children.</summary>
		public static T Add<T>(GameObject go) where T : Component
		{
			// Fill runs straight after AddComponent, so the new component's null public fields get
			// their children before the builder sets its own values. An explicit assignment made
			// later replaces the filled one.
			return Fill(go.AddComponent<T>());
		}

		/// <summary>
		/// Fills each null public Component or GameObject field (of the engine's and libraries' types)
		/// with a new child object of that type, named after the field, and each null public array with
		/// an empty one, as a scene holds them.
		/// </summary>
		public static T Fill<T>(T component) where T : Component
		{
			// Only public instance fields are visited, inherited public ones included; private
			// fields are left as they are.
			foreach (FieldInfo f in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Type t = f.FieldType;
				// Any null public array, of whatever element type, becomes an empty array; an
				// array the builder already set, such as arrTabs, is kept. An array field then
				// meets the continue below, since it is neither GameObject nor Component.
				if (t.IsArray && f.GetValue(component) == null) f.SetValue(component, Array.CreateInstance(t.GetElementType(), 0));
				bool isObject = t == typeof(GameObject);
				// The field type must be a concrete Component subtype from the same assembly as
				// Component. Game scripts from other assemblies stay null, and abstract types such
				// as Collider or Renderer are skipped because AddComponent needs a concrete type.
				bool isLibraryComponent = typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(Component).Assembly && !t.IsAbstract;
				// The value is tested through UnityEngine.Object's implicit bool, so a field that
				// already holds a live object is kept and only an empty one is filled.
				if (!(isObject || isLibraryComponent) || f.GetValue(component) as UnityEngine.Object) continue;
				// The child is named after the field, so a filled field can be reached by path,
				// for example "UIMenu/chooseHero".
				GameObject child = Obj(f.Name, component.gameObject);
				// Obj keeps the world position on parenting; this puts the child exactly on its
				// parent.
				child.transform.localPosition = Vector3.zero;
				// A GameObject field gets the child itself and a Transform field gets the child's
				// own transform, which every GameObject already has. Any other type is added to
				// the child. For example, a null AudioSource field named sfx becomes a child "sfx"
				// holding a new AudioSource.
				f.SetValue(component, isObject ? child : t == typeof(Transform) ? child.transform : (object)child.AddComponent(t));
			}
			// The same component is returned so callers can chain, as Add<T> does.
			return component;
		}

		/// <summary>An NGUI button: a collider and a UIButtonMessage that sends `function` to `target`.</summary>
		public static GameObject Button(GameObject go, GameObject target, string function)
		{
			// A collider is added only when none exists. Program's Send refuses press messages to
			// an object whose collider is missing or off, so every button needs one.
			if (go.GetComponent<Collider>() == null) go.AddComponent<BoxCollider>();
			// An existing UIButtonMessage is reused, so a second Button call on the same object
			// retargets it instead of adding a second sender.
			var message = go.GetComponent<UIButtonMessage>() ?? go.AddComponent<UIButtonMessage>();
			message.target = target;
			message.functionName = function;
			return go;
		}

		/// <summary>A particle emitter object, optionally with its emitter on a named child.</summary>
		static GameObject Emitter(GameObject parent, string name, string child = null)
		{
			// The returned object carries its own emitter; callers that want the component read
			// .particleEmitter from it.
			GameObject go = Obj(name, parent, null, typeof(ParticleEmitter));
			// The child's object is not returned; it is reachable only by its name under the
			// emitter.
			if (child != null) Obj(child, go, null, typeof(ParticleEmitter));
			return go;
		}

		// ---- 1GameIntro ----

		static void BuildIntro()
		{
			// Each UI scene starts the same way: a UIRoot with a child Camera tagged MainCamera,
			// which Camera.main (used by Program's swipe points) finds by that tag.
			GameObject root = Obj("UIRoot", null, null, typeof(UIRoot));
			Obj("Camera", root, "MainCamera", typeof(Camera));
			GameObject intro = Obj("GameIntro", root);
			// The script is added before its fields are set, and the fields below are assigned
			// straight after.
			var gi = intro.AddComponent<GameIntro>();
			gi.luceEfx = Emitter(intro, "luceEfx", "SparkleParticles");
			gi.fiamma0 = Emitter(intro, "fiamma0");
			gi.wwwGameSaver = Obj("wwwGameSaver", intro);
			// The saver object starts inactive, so GameObject.Find, which finds only active
			// objects, cannot reach it by path.
			gi.wwwGameSaver.SetActive(false);
			gi.markets = GameIntro.MarketType.GooglePlay;
			// Fill runs after the explicit assignments, so those are kept. The widgets read on the
			// next lines have no assignment of their own, so they are the children Fill creates.
			Fill(gi);
			// The prompt and the background pieces start fully transparent.
			gi.pressToPlay.alpha = 0;
			gi.bg.alpha = gi.torre.alpha = gi.logoLw.alpha = gi.titolo.alpha = 0;
			// Pressing the prompt sends onPressBtn_menu to the GameIntro object, where the
			// GameIntro component sits.
			Button(gi.pressToPlay.gameObject, intro, "onPressBtn_menu");
		}

		// ==== The menu's scenes: 2MenuNGui (the UIMenu object, its pages and widgets, the store
		// window), 4LoadingToGame (the loading page and its tips) and 0EsciConAd (the exit ad). ====

		/// <summary>A new child holding one component, returned.</summary>
		static T W<T>(GameObject parent, string name) where T : Component
		{
			// Builds the child with its component at creation and hands back that component, not
			// the object.
			return Obj(name, parent, null, typeof(T)).GetComponent<T>();
		}

		/// <summary>A sprite that is an NGUI button sending `function` to `target`.</summary>
		static UISprite Btn(GameObject parent, string name, GameObject target, string function, int id = -1)
		{
			// A sprite object that is also a button: collider, UIButtonMessage and sprite on one
			// child.
			UISprite s = W<UISprite>(parent, name);
			Button(s.gameObject, target, function);
			// The default id of -1 adds no ElementId. The tabs, hero buttons and level markers
			// pass 0 and up so the handler can tell the buttons apart.
			if (id >= 0) s.gameObject.AddComponent<ElementId>().myId = id;
			return s;
		}

		/// <summary>
		/// A checkbox: a UIToggle with its own collider and a "check" child as its active sprite.
		/// Toggles that share a group number above 0 form one set; the default of 0 leaves a toggle
		/// on its own.
		/// </summary>
		static UIToggle Toggle(GameObject parent, string name, MonoBehaviour target, string function, bool on, int group = 0)
		{
			UIToggle t = W<UIToggle>(parent, name);
			t.gameObject.AddComponent<BoxCollider>();
			t.startsActive = on;
			t.group = group;
			t.activeSprite = W<UISprite>(t.gameObject, "check");
			// With a null target no handler is added. The altar toggles pass null because their
			// handler's component is created only after them, and it is wired below.
			if (target != null) t.onChange.Add(new EventDelegate(target, function));
			return t;
		}

		// ---- 2MenuNGui ----

		static void BuildMenu()
		{
			GameObject root = Obj("UIRoot", null, null, typeof(UIRoot));
			Obj("Camera", root, "MainCamera", typeof(Camera));
			// The store window sits at the scene root, outside UIRoot.
			GameObject store = Obj("SoomlaWindow", null, null, typeof(SoomlaWindow));
			// Prefabs wait under an inactive holder, out of the scene as assets are; their copies are live.
			GameObject assets = Obj("Prefabs");
			// The holder is inactive, so everything under it is inactive in the hierarchy and
			// cannot be found by path. Only copies made from it are live.
			assets.SetActive(false);
			AudioSource music = W<AudioSource>(assets, "MusicaIntro");
			// The music prefab carries its tag itself, so a copy made from it keeps that tag.
			music.tag = "MusicaIntro";
			music.clip = new AudioClip();
			music.loop = true;

			GameObject ui = Obj("UIMenu", root);
			var mm = ui.AddComponent<MenuManager>();
			mm.musicPrefab = music.gameObject;
			// its own object: MenuManager sends it "ShowAd", a name MenuManager answers too
			mm.bannerCaller = Obj("bannerCaller", ui);
			// Add fills MenuBannerCaller's remaining null fields with children of bannerCaller.
			Add<MenuBannerCaller>(mm.bannerCaller);
			mm.storeObj = store;
			// Both the back and the menu button send the same OnBackPress message.
			mm.btnBack = Btn(ui, "btnBack", ui, "OnBackPress").gameObject;
			mm.btnMenu = Btn(ui, "btnMenu", ui, "OnBackPress").gameObject;
			mm.frecciaSin = Btn(ui, "frecciaSin", ui, "OnPrev").gameObject;
			mm.frecciaDx = Btn(ui, "frecciaDx", ui, "OnNext").gameObject;

			// the start page
			GameObject page = (mm.pageMenu = W<UIPanel>(ui, "pageMenu")).gameObject;
			// Every menu button targets the UIMenu object, so its message goes to the components
			// on UIMenu: MenuManager and the others added to it below.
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
			// The volume slider has no field on MenuManager; only its change handler links it.
			W<UISlider>(page, "volume").onChange.Add(new EventDelegate(mm, "OnVolumeSliderChange"));
			mm.checkShowTutorial = Toggle(page, "checkShowTutorial", mm, "OnTutorialPress", true);
			Toggle(page, "checkVibration", mm, "OnVibrationPress", true);
			// The three altar toggles share group 1 and only the centre one starts on. They get no
			// handler yet.
			UIToggle left = Toggle(page, "checkSin", null, null, false, 1), centre = Toggle(page, "checkCentro", null, null, true, 1),
				right = Toggle(page, "checkDx", null, null, false, 1);
			var altar = ui.AddComponent<AltarPositioner>(); // after its toggles, so it starts after them
			(altar.checkSin, altar.checkCentro, altar.checkDx) = (left, centre, right);
			// Each altar toggle calls its own AltarPositioner method when it changes.
			left.onChange.Add(new EventDelegate(altar, "OnAltarLeftPress"));
			centre.onChange.Add(new EventDelegate(altar, "OnAltarCenterPress"));
			right.onChange.Add(new EventDelegate(altar, "OnAltarRightPress"));
			altar.labelAltar = W<UILabel>(page, "labelAltar");
			// The same AudioSource is shared by AltarPositioner and MenuManager.
			altar.click_vibration = mm.click_vibration = W<AudioSource>(ui, "click_vibration");

			// credits
			page = (mm.pageCredits = W<UIPanel>(ui, "pageCredits")).gameObject;
			// MenuCredits sits on UIMenu, the object the three credit buttons below send to.
			ui.AddComponent<MenuCredits>();
			Btn(page, "btnSolvilor", ui, "OnSolvilorClick");
			Btn(page, "btnMoffee", ui, "OnMoffeeClick");
			Btn(page, "btnSyvovio", ui, "OnSyvovioClick");

			// game modes and help
			page = (mm.pageGameModes = W<UIPanel>(ui, "pageGameModes")).gameObject;
			mm.arrTabs = new UISprite[4];
			// Four tabs, named tab0 to tab3, carry ElementId 0 to 3 and all send OnModePress.
			for (int i = 0; i < 4; i++) mm.arrTabs[i] = Btn(page, "tab" + i, ui, "OnModePress", i);
			mm.gmode_testo = W<UILabel>(page, "gmode_testo");
			mm.btnHowTo = Btn(page, "btnHowTo", ui, "OnShowHands");
			page = (mm.pageHelp = W<UIPanel>(ui, "pageHelp")).gameObject;
			mm.labelHowTo = W<UILabel>(page, "labelHowTo");
			mm.schermataHowToSp = W<UISprite>(page, "schermataHowToSp");
			// Eight help lines, matching the eight screen names built below.
			mm.frasiHelp = new[] {
				"TAP THE LEFT SIDE OF THE SCREEN TO JUMP", "TAP THE LEFT SIDE AGAIN IN THE AIR FOR A DOUBLE JUMP",
				"TAP THE RIGHT SIDE TO ATTACK THE MONSTERS", "HOLD THE RIGHT SIDE FOR A THRUST THAT BREAKS THE SPIKES",
				"COLLECT GEMS: THEY BECOME CREDITS", "DRINK THE GREEN BOTTLES, AVOID THE BLACK ONES",
				"TAKE THE BONUSES: ARMOURS, SHIELDS AND HEARTS", "PAUSE THE GAME HERE" };
			// The help label starts on the first line.
			mm.labelHowTo.text = mm.frasiHelp[0];
			mm.schermateHowTo = new string[8];
			// The screen names run from howto_01 to howto_08: for i = 0 the name is "howto_0" + 1.
			for (int i = 0; i < 8; i++) mm.schermateHowTo[i] = "howto_0" + (i + 1);

			// hero choice, map and the chapter's levels
			mm.pageCharaSel = W<UIPanel>(ui, "pageCharaSel");
			mm.pageChara01 = W<UIPanel>(ui, "pageChara01");
			// Both hero buttons are named "hero" under different pages, so only the page part of
			// the path tells them apart; their ids are 0 and 1.
			Btn(mm.pageChara01.gameObject, "hero", ui, "OnCharaConfirm", 0);
			mm.pageChara02 = W<UIPanel>(ui, "pageChara02");
			Btn(mm.pageChara02.gameObject, "hero", ui, "OnCharaConfirm", 1);
			mm.pageMappa = W<UIPanel>(ui, "pageMappa");
			Btn(mm.pageMappa.gameObject, "chapter1", ui, "OnLevel01");
			page = (mm.pageLevel01 = W<UIPanel>(ui, "pageLevel01")).gameObject;
			for (int i = 0; i < 15; i++) // the flag, then skulls and towers in turn, as MenuManager lists them
			{
				// For i = 0 the name is l01_bandiera; odd i gives l01_skull + (i+1)/2 and even i
				// gives l01_torre + (i+1)/2. So i = 1 gives l01_skull1, i = 2 gives l01_torre1,
				// and i = 14 gives l01_torre7: one flag, seven skulls and seven towers, with ids 0
				// to 14.
				UISprite m = Btn(page, i == 0 ? "l01_bandiera" : (i % 2 == 1 ? "l01_skull" : "l01_torre") + (i + 1) / 2, ui, "OnPressTorriW1", i);
				// The skull markers get the miniSkull sprite; the flag and the towers keep the
				// default sprite name.
				if (i % 2 == 1) m.spriteName = "miniSkull";
				// MenuManager must have a public field with exactly this name. If it does not,
				// GetField returns null and SetValue throws a NullReferenceException.
				typeof(MenuManager).GetField(m.name).SetValue(mm, m);
			}
			mm.btnStart = W<UIImageButton>(page, "btnStart");
			// The start button is a UIImageButton that also gets a collider and a UIButtonMessage
			// sending OnNewGame.
			Button(mm.btnStart.gameObject, ui, "OnNewGame");
			(mm.credits = W<UILabel>(page, "credits")).text = "CREDITS";
			mm.creditsN = W<UILabel>(page, "creditsN");

			// stats
			var stats = ui.AddComponent<MenuStats>();
			// The stats pages are stored on MenuManager, while the labels inside them go to
			// MenuStats.
			stats.myBest = W<UILabel>((mm.pageSt_MyBest = W<UIPanel>(ui, "pageSt_MyBest")).gameObject, "myBest");
			stats.gameStats = W<UILabel>((mm.pageSt_stats = W<UIPanel>(ui, "pageSt_stats")).gameObject, "gameStats");
			stats.gameAchivements = W<UILabel>((mm.pageSt_achiv = W<UIPanel>(ui, "pageSt_achiv")).gameObject, "gameAchivements");

			// the share pages, whose gems go into the stats (MenuStats.updateGameStats on UIMenu)
			var share = Obj("share", mm.pageMenu.gameObject).AddComponent<ShareBtns>();
			// gameStats is the UIMenu object, which holds MenuStats.
			share.gameStats = ui;
			share.labelFb = W<UILabel>(Btn(share.gameObject, "btnFb", share.gameObject, "OnShareFb").gameObject, "labelFb");
			share.labelGPlus = W<UILabel>(Btn(share.gameObject, "btnGPlus", share.gameObject, "OnShareGPlus").gameObject, "labelGPlus");
			share.labelTwitter = W<UILabel>(Btn(share.gameObject, "btnTwitter", share.gameObject, "OnShareTwitter").gameObject, "labelTwitter");
			share.labelFb.text = share.labelGPlus.text = share.labelTwitter.text = "+200 GEMS";
			// Fill comes after the explicit fields, so the three labels and gameStats are kept.
			Fill(share);

			// the quit dialog and the cheat notice
			page = (mm.panelQuit = W<UIPanel>(ui, "panelQuit")).gameObject;
			mm.bgQuit = W<UISprite>(page, "bgQuit");
			// The quit dialog's background is set to 400 high; no other widget here gets a size.
			mm.bgQuit.height = 400;
			Btn(page, "btnYes", ui, "OnYesPress");
			Btn(page, "btnNo", ui, "OnNoPress");
			page = (mm.panelCheater = W<UIPanel>(ui, "panelCheater")).gameObject;
			mm.txtCheater = W<UILabel>(page, "txtCheater");
			// The continue button on the cheat notice sends onPressContinueCheater to UIMenu.
			Btn(page, "btnContinue", ui, "onPressContinueCheater");

			// Fill runs last, so every field set above survives. The remaining widgets, such as
			// chooseHero and labelChapter used next, are the children it creates.
			Fill(mm);
			(mm.chooseHero.text, mm.labelChapter.text) = ("CHOOSE YOUR HERO", "CHAPTER 1");
			// These titles, labels, ornaments and hands start fully transparent.
			foreach (UIWidget w in new UIWidget[] { mm.chooseHero, mm.titoloWorld, mm.labelChapter, mm.titoloCapitolo, mm.titoloStats,
				mm.labelStats, mm.greca1, mm.greca2, mm.titoloHelp, mm.labelHowTo, mm.manoDx01, mm.manoDx02, mm.manoSin01, mm.manoSin02 })
				w.alpha = 0;
		}

		// ---- 4LoadingToGame ----

		static void BuildLoading()
		{
			GameObject root = Obj("UIRoot", null, null, typeof(UIRoot));
			Obj("Camera", root, "MainCamera", typeof(Camera));
			// Add fills LoadingGame's null fields, so sfxZeel and label exist as children before
			// the next lines set their clip and text.
			var loading = Add<LoadingGame>(Obj("LoadingGame", root));
			loading.sfxZeel.clip = new AudioClip();
			loading.label.text = "LOADING";
			// Five tips; they are only text here.
			loading.arrTips = new[] {
				"LEFT TAP: JUMP", "RIGHT TAP: ATTACK", "HOLD THE RIGHT SIDE TO BREAK THE SPIKES",
				"GEMS TURN INTO CREDITS AT THE END OF A RUN", "A SECOND LEFT TAP IN THE AIR IS A DOUBLE JUMP" };
		}

		// ---- 0EsciConAd ----

		static void BuildExit()
		{
			// The exit scene holds only the EsciBanner object at the root.
			Obj("EsciBanner", null, null, typeof(EsciBanner));
		}

		// ==== 5Game_WORLD1, the level: the level manager, the HUD, the hero, the tiles and their
		// pools, the enemies, bonuses and bottles, the bosses the level finds by tag or name, and the
		// hidden game-over screen. Prefabs are objects under an inactive holder that the pools and
		// spawns copy. ====

		static GameObject prefabs;

		// ---- helpers for repeated shapes ----

		/// <summary>A prefab: an object under the scene's inactive prefab holder.</summary>
		static GameObject Prefab(string name, string tag = null, params Type[] components)
		{
			// Needs the prefabs field that BuildGame sets first. Called before that, the parent is
			// null, or a holder left from an earlier build, and the object is not placed under
			// this scene's inactive holder.
			return Obj(name, prefabs, tag, components);
		}

		/// <summary>A legacy Animation on the object, with blank clips under these names.</summary>
		static Animation Anim(GameObject go, params string[] clips)
		{
			// An Animation already on the object is reused, so its clips from an earlier call
			// stay.
			Animation a = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
			// Each blank clip is registered under its own name, so playing the clip by name finds
			// it.
			foreach (string c in clips) a.AddClip(new AnimationClip { name = c }, c);
			return a;
		}

		/// <summary>A model: a child with a blank mesh and its animation clips.</summary>
		static GameObject Model(GameObject parent, string name, params string[] clips)
		{
			// The model gets a mesh filter and renderer, but no mesh is assigned here.
			GameObject m = Obj(name, parent, null, typeof(MeshFilter), typeof(MeshRenderer));
			Anim(m, clips);
			return m;
		}

		/// <summary>A sound: an AudioSource on a new child, with a blank clip.</summary>
		static AudioSource Sfx(GameObject parent, string name)
		{
			var s = Obj(name, parent, null, typeof(AudioSource)).GetComponent<AudioSource>();
			s.clip = new AudioClip { name = name };
			// With playOnAwake off, the source stays silent until a script plays it.
			s.playOnAwake = false;
			return s;
		}

		/// <summary>
		/// n blank clips for array fields that scripts index; the hero gets 10 and the colossus 2.
		/// </summary>
		static AudioClip[] Clips(int n)
		{
			var clips = new AudioClip[n];
			for (int i = 0; i < n; i++) clips[i] = new AudioClip();
			return clips;
		}

		/// <summary>A named path of nodes for the iTween path lookups.</summary>
		static void Path(GameObject parent, string name, params Vector3[] nodes)
		{
			// The path's name is stored on iTweenPath, which is what a lookup by path name
			// matches, and is also the object's name.
			var p = Obj(name, parent).AddComponent<iTweenPath>();
			p.pathName = name;
			p.nodes = new System.Collections.Generic.List<Vector3>(nodes);
		}

		/// <summary>A sprite-sheet quad with PixelPerfect; scale factor so a 128-pixel cell is 4 units wide.</summary>
		static PixelPerfect Quad(GameObject go, float w, float h)
		{
			// A mesh and renderer are added only if missing, so an object built with either keeps
			// its own.
			if (!go.GetComponent<MeshFilter>()) go.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			if (!go.GetComponent<Renderer>()) go.AddComponent<MeshRenderer>();
			var pp = go.AddComponent<PixelPerfect>();
			// Four 1024-pixel textures, matching the textureSize on the next line.
			pp.arrText = new Texture[] { new Texture2D(1024, 1024), new Texture2D(1024, 1024), new Texture2D(1024, 1024), new Texture2D(1024, 1024) };
			pp.textureSize = new Vector2(1024, 1024);
			pp.SpriteSize = new Vector2(w, h);
			// A cell 128 × misuraTextures pixels wide maps to 4 units. For example, with
			// misuraTextures at 2 the factor is 4 / 256 = 0.015625, so a 256-pixel cell spans 4
			// units.
			pp.SIZEMultiplicator = 4f / (128f * (float)GameStats.misuraTextures);
			return pp;
		}

		/// <summary>A pooled enemy: root (tag, collider, body, sound, mover), its check child and model.</summary>
		static GameObject Enemy<TMove, TCheck>(string name, string tag, GameObject blood)
			where TMove : GestoreMoveEnemyBase where TCheck : ElementColliderCheckBase
		{
			// Each enemy prefab has a box collider, a rigidbody and a sound on its root, with the
			// tag given by the caller.
			GameObject root = Prefab(name, tag, typeof(BoxCollider), typeof(Rigidbody), typeof(AudioSource));
			// The whole enemy is doubled in size, so the collider box set below is doubled with
			// it.
			root.transform.localScale = new Vector3(2, 2, 2);
			// its body stands from the feet, half a unit under its place, as tall as the hero
			var body = root.GetComponent<BoxCollider>();
			(body.center, body.size) = (new Vector3(0, 0.5f, 0), new Vector3(1, 1.5f, 1));
			// The check child must be named "collider": the flyer's setup finds its check script
			// through transform.Find("collider").
			GameObject check = Obj("collider", root);
			var move = root.AddComponent<TMove>();
			move.@base = check;
			move.ombra = Obj("ombra", root);
			var c = check.AddComponent<TCheck>();
			// Every enemy kind gets the same clip list, whether or not its script plays each clip.
			c.child = Model(check, "model", "run", "fall", "hitten", "stayJump", "exult", "doubleJump", "attackJump", "pop", "closed", "stunned",
				"breath", "urla", "attack1", "attack2", "charge", "morso");
			// Only the T4 check script has these animation-name fields, so they are set for
			// enemy3D3 to enemy3D6gigante alone.
			if (c is Element3DColliderCheckT4 t4)
			{
				t4.aniExult = "exult"; t4.aniBreath = "breath"; t4.aniUrla = "urla";
				t4.attack1 = "attack1"; t4.attack2 = "attack2"; t4.charge = "charge";
			}
			// Every enemy shares the same blood prefab as its explosion.
			c.prefabEsplosione = blood;
			c.sfxFemmina = new AudioClip();
			c.sfxScheletro = new AudioClip();
			return root;
		}

		/// <summary>
		/// One pool entry: the prefab to copy and the number of copies to keep.
		/// </summary>
		static ObjectCache Cache(GameObject prefab, int size) { return new ObjectCache { prefab = prefab, cacheSize = size }; }

		/// <summary>A trigger box with components (bottles, bonuses, spikes, dead zone).</summary>
		static GameObject Trigger(string name, GameObject parent, string tag, params Type[] components)
		{
			GameObject go = Obj(name, parent, tag, components);
			(go.GetComponent<Collider>() ?? go.AddComponent<BoxCollider>()).isTrigger = true;
			return go;
		}

		// ---- 5Game_WORLD1 ----

		static void BuildGame()
		{
			// This must come before any Prefab call in this builder, and it replaces the holder
			// left from an earlier build.
			prefabs = Obj("Prefabs");
			prefabs.SetActive(false);

			// Camera: orthographic, the view's bottom-left corner at the world origin.
			GameObject cam = Obj("Main Camera", null, "MainCamera", typeof(Camera));
			// An orthographic size of 12 makes the view 24 units tall.
			cam.camera.orthographicSize = 12;
			// At 16:9 half the width is 12 × 16/9 ≈ 21.33. Putting the camera at (21.33, 12) puts
			// the view's bottom-left at the origin and its right edge near x = 42.67.
			cam.transform.position = new Vector3(12f * 16f / 9f, 12f, -20f);
			var fade = cam.AddComponent<FadeCameraGame>();
			fade.cameraTextureNera = new Texture2D(); fade.cameraTextureBianca = new Texture2D(); fade.cameraTextureRossa = new Texture2D();
			var oscilla = cam.AddComponent<OscillaScript>();
			// OscillaScript is given its own camera object.
			oscilla.cam = cam;

			GameObject level = Obj("GestoreLivelli", null, "GestoreLivelli");
			GameObject uiRoot = Obj("UIRoot", null, null, typeof(UIRoot));
			GameObject ui = Obj("UIManager", uiRoot);
			GameObject gameOver = Obj("UIGameOver", uiRoot);
			GameObject killer = Obj("ScenaDestroyer");
			GameObject hero = Obj("Hero", null, "Player");

			// Explosions: the pool the enemies and spikes find by tag, and one-shot effect prefabs.
			GameObject blood = Prefab("esplosioneSangue", null, typeof(ParticleEmitter));
			GameObject wood = Prefab("legnoEsplosione", null, typeof(ParticleEmitter));
			// The explosion pool is tagged, not stored in a field, so the scripts that use it must
			// find it by that tag.
			GameObject explosions = Obj("Esplosioni", null, "EsplosioneNemico");
			var esp = explosions.AddComponent<GestoreEsplosioni>();
			foreach (string n in new[] { "sangue", "ghiaccio", "lava", "fire", "pietraGialla", "fumo" })
			{
				GameObject e = Obj(n, explosions, null, typeof(ParticleEmitter), typeof(AudioSource), typeof(EsplosioneScript));
				// GestoreEsplosioni needs one public field per name in the list; each field gets
				// its matching child object.
				typeof(GestoreEsplosioni).GetField(n).SetValue(esp, e);
			}

			// Tiles: the tile and floor prefabs; the tile graphic's blank mesh (1 unit) scaled to 4 x 26.
			GameObject tile = Prefab("tile", null, typeof(BoxCollider));
			var piece = tile.AddComponent<TilePiece>();
			piece.tile_gfx = Obj("gfx", tile);
			// A 128 × 832 cell has a 6.5 ratio, the same as the 4 × 26 scale set below.
			Quad(piece.tile_gfx, 128, 832);
			piece.tile_gfx.transform.localScale = new Vector3(4, 1, 26);
			piece.spikes = Trigger("spikes", tile, "Spikes");
			var spikes = piece.spikes.AddComponent<SpikesColliderCheck>();
			spikes.child = Model(piece.spikes, "punte");
			spikes.legnoEsplosione = wood;
			// The spikes sit 6.5 units above the tile's origin.
			piece.spikes.transform.localPosition = new Vector3(0, 6.5f, 0);
			GameObject floor = Prefab("floor", null, typeof(BoxCollider));

			GameObject punte3D = Trigger("punte3D", prefabs, "PopingSpikes");
			var popping = punte3D.AddComponent<SpikesAnimatedCheck>();
			popping.child = Model(punte3D, "punte", "spunta", "Wait");
			popping.spuntaAnim = "spunta";
			// Popping spikes break into the same wood explosion as the tile spikes.
			popping.urtoEsplosione = wood;

			GameObject barricata = Trigger("barricata", prefabs, "EnemyBarricata", typeof(BoxCollider), typeof(Rigidbody));
			// The barricade gets three plank children, each with its own collider and rigidbody.
			for (int i = 0; i < 3; i++) Obj("asse" + i, barricata, null, typeof(BoxCollider), typeof(Rigidbody));
			barricata.AddComponent<BarricataScript>();
			// The barricade's sound sits on a separate root object, not on the prefab.
			Obj("SfxBarricata", null, null, typeof(AudioSource));

			GameObject bottle = Trigger("boccetta", prefabs, "Boccetta", typeof(Rigidbody));
			// The bottle script's child is the gfx transform, not the object.
			bottle.AddComponent<BoccettaScript>().myChild = Obj("gfx", bottle).transform;
			GameObject blackBottle = Trigger("boccettaNera", prefabs, "BoccettaMacchia", typeof(Rigidbody), typeof(GenericBoccettaScript));
			GameObject greenBottle = Trigger("boccettaVerde", prefabs, "BoccettaOscilla", typeof(Rigidbody), typeof(GenericBoccettaScript));

			GameObject bonusGen = Trigger("bonusGenerico", prefabs, "BonusGenerico");
			GameObject bonusGfx = Obj("gfx", bonusGen);
			Quad(bonusGfx, 48, 48);
			// The generic bonus drives its own gfx child, which carries a 48 × 48 quad.
			bonusGen.AddComponent<BonusGenericoScript>().gfx = bonusGfx;

			GameObject tilesBox = Obj("TilesBox", null, "TilesBox");
			var tiles = tilesBox.AddComponent<TilesManagerFast>();
			// The manager is given the tile prefab's graphic child, which lives under the inactive
			// holder.
			tiles.tileGfx_perMisura = piece.tile_gfx;
			tiles.tilePrefab = tile;
			tiles.floorPrefab = floor;
			tiles.miaCamera = cam.camera;
			tiles.esplosione = Obj("esplosione", tilesBox, null, typeof(ParticleEmitter)).GetComponent<ParticleEmitter>();
			tiles.prefBoccetta = bottle;
			tiles.prefBonusGenerico = bonusGen;
			tiles.boccettaNera = blackBottle;
			tiles.boccettaVerde = greenBottle;
			tiles.barricata = barricata;
			tiles.punte3D = punte3D;
			tiles.cuboTrigger = Trigger("cuboTrigger", tilesBox, "TriggerPlayer");
			// At x = 48 the trigger lies past the view's right edge of about 42.67, on the z = 21
			// plane that the hero, the tutorial pieces and the dead zone share.
			tiles.cuboTrigger.transform.position = new Vector3(48, 12, 21);

			// Enemies and shots.
			GameObject enemy1 = Enemy<SparoCannone, Element3DColliderCheck>("enemy3D1", "Enemy", blood);
			GameObject enemy2 = Enemy<SparoCannoneEl2, Element3DColliderCheckT2>("enemy3D2", "Enemy", blood);
			GameObject enemy3 = Enemy<SparoCannoneEl4, Element3DColliderCheckT4>("enemy3D3", "Enemy", blood);
			// Enemies 3, 4 and 5 and the giant all use the same mover and T4 check types; only
			// their names and pool sizes differ.
			GameObject enemy4 = Enemy<SparoCannoneEl4, Element3DColliderCheckT4>("enemy3D4", "Enemy", blood);
			GameObject enemy5 = Enemy<SparoCannoneEl4, Element3DColliderCheckT4>("enemy3D5", "Enemy", blood);
			GameObject giant = Enemy<SparoCannoneEl4, Element3DColliderCheckT4>("enemy3D6gigante", "Enemy", blood);
			GameObject flyer = Enemy<SparoCannoneFlyer, ElementFly3DColliderCheck>("enemyFlyer01", "EnemyFlyer", blood);
			// Relies on Enemy naming the check child "collider".
			var flyCheck = flyer.transform.Find("collider").GetComponent<ElementFly3DColliderCheck>();
			flyCheck.elmTrail1 = Obj("trail1", flyer, null, typeof(TrailRenderer));
			flyCheck.elmTrail2 = Obj("trail2", flyer, null, typeof(TrailRenderer));
			flyCheck.elmTrail3 = Obj("trail3", flyer, null, typeof(TrailRenderer));
			GameObject rock = Trigger("enemyRoccia", prefabs, "EnemyRocce", typeof(SphereCollider), typeof(Rigidbody));
			var roccia = rock.AddComponent<Roccia>();
			roccia.child = Model(rock, "sasso");
			roccia.ombra = Obj("ombra", rock);
			roccia.legno = wood;
			GameObject shot = Trigger("proiettile", prefabs, "Proiettile", typeof(SparoScript));
			GameObject shotFire = Trigger("proiettileFire", prefabs, "Proiettile", typeof(SparoRossoScript));
			// The fire and ice shots get the wood explosion; the plain shot gets none here.
			shotFire.GetComponent<SparoRossoScript>().legno = wood;
			GameObject shotIce = Trigger("proiettileIce", prefabs, "Proiettile", typeof(SparoIceScript));
			shotIce.GetComponent<SparoIceScript>().legno = wood;

			// One spawner, awake from the start (the tiles' first floor comes from its pool); the level
			// switches it on again when the tutorial ends.
			GameObject spawnerObj = Obj("Spawner");
			// Fifteen pools. The floor pool comes first with 12 copies, and the other sizes run
			// from 2 to 6.
			spawnerObj.AddComponent<Spawner>().caches = new[] {
				Cache(floor, 12), Cache(enemy1, 6), Cache(enemy2, 4), Cache(enemy3, 4), Cache(enemy4, 4), Cache(enemy5, 4),
				Cache(giant, 3), Cache(flyer, 3), Cache(rock, 2), Cache(punte3D, 4), Cache(blackBottle, 2), Cache(greenBottle, 2),
				Cache(shot, 6), Cache(shotFire, 4), Cache(shotIce, 4) };

			// The hero.
			var controller = hero.AddComponent<CharacterController>();
			// A CharacterController makes Program's Hit also deliver OnControllerColliderHit to
			// the hero.
			controller.height = 3f; controller.radius = 0.6f;
			var move = hero.AddComponent<Controller2DFixedX>();
			move.movement = new Controller2DFixedX.PlatformerControllerMovementY { walkSpeed = 3, runSpeed = 6, speedSmoothing = 10, rotationSmoothing = 10 };
			move.spawnPoint = Obj("SpawnPoint").transform;
			// The spawn point is a separate root object, 16 units up on the z = 21 plane.
			move.spawnPoint.position = new Vector3(12, 16, 21);
			move.ombra = Obj("ombra", hero, null, typeof(MeshRenderer)).transform;
			move.fumoPiedi = Emitter(hero, "fumoPiedi").particleEmitter;
			move.esplosioneSalto = Emitter(hero, "esplosioneSalto").particleEmitter;
			// The energy effect is a prefab under the inactive holder, not a child of the hero.
			move.energiaTonico = Prefab("energiaTonico", null, typeof(ParticleEmitter)).particleEmitter;
			hero.AddComponent<AudioSource>();
			var player = hero.AddComponent<PlayerScriptAdv>();
			player.chara3d = Model(hero, "wharr", "run", "attack02", "attack01", "affondo", "jump02", "doubleJump", "atterraJump", "fall");
			// Both character fields point at the same model.
			player.chara3dwharr = player.chara3d;
			player.scudoFuoco = Obj("scudoFuoco", hero, null, typeof(MeshRenderer));
			player.cuboSpada = Obj("cuboSpada", hero, null, typeof(TrailRenderer));
			player.sbuffo = Emitter(hero, "sbuffo").particleEmitter;
			player.audioClips = Clips(10);
			player.sfxSparo02 = Sfx(hero, "sfxSparo02");
			player.cam = cam;
			player.gestoreLevels = level;
			player.uiHud = ui;
			player.esplosioneGemma = Prefab("esplosioneGemma", null, typeof(ParticleEmitter));
			player.esplosioneSangue = blood;
			player.proiettile = shot; player.proiettileFire = shotFire; player.proiettileIce = shotIce;
			GameObject tubo = Obj("TuboLuce", null, null, typeof(AudioSource));
			// The light tube's cylinder is a plain child with no components.
			tubo.AddComponent<FallingSaverLight>().cylinder = Obj("cylinder", tubo);

			// Level pieces the level script and the bosses find by name or tag.
			GameObject bgs = Obj("Bgs");
			var sole = Obj("Sole", bgs).AddComponent<AnimazioneSole>();
			foreach (string n in new[] { "montagna", "gradientBg", "bg1", "bg2", "lava1", "montagna1" })
				typeof(AnimazioneSole).GetField(n).SetValue(sole, Obj(n, bgs, null, typeof(MeshRenderer)));
			// Fill runs after the six reflected fields, so they are kept.
			Fill(sole);
			var palazzi = Obj("PalazziBox", bgs).AddComponent<ManagerPalazzi>();
			palazzi.myGfx = Obj("palazzo", palazzi.gameObject);
			// The building graphic uses a 220 × 330 cell.
			Quad(palazzi.myGfx, 220, 330);
			GameObject paths = Obj("Paths");
			Path(paths, "SolePath", new Vector3(4, 14, 40), new Vector3(21, 22, 40), new Vector3(38, 14, 40));
			Path(paths, "PathPalazzi", new Vector3(50, 8, 30), new Vector3(21, 8, 30), new Vector3(-10, 8, 30));
			Path(paths, "PathPalazziFinale", new Vector3(50, 8, 30), new Vector3(30, 8, 30), new Vector3(10, 8, 30), new Vector3(-10, 8, 30));
			Path(paths, "Bonus_path01", new Vector3(46, 8, 21), new Vector3(24, 14, 21), new Vector3(-4, 10, 21));
			Path(paths, "Bonus_path02", new Vector3(46, 16, 21), new Vector3(24, 10, 21), new Vector3(-4, 16, 21));
			Path(paths, "Bonus_path03", new Vector3(46, 12, 21), new Vector3(24, 20, 21), new Vector3(-4, 12, 21));
			Path(paths, "PathDivora", new Vector3(-6, 12, 30), new Vector3(2, 10, 25), new Vector3(6, 8, 22));
			// Each path is a list of nodes from three or four points; the names are what the
			// scripts look up.
			Path(paths, "ManonaEntra", new Vector3(60, -10, 40), new Vector3(50, 0, 40), new Vector3(58, -4.7f, 40));

			// The background layers BgResizer fits to the screen and scrolls: two grounds (1024 x 128 cells,
			// 32 units wide, tinted with the level's darkness colour), two mountains, the gradient and two lava strips.
			var resizer = bgs.AddComponent<BgResizer>();
			(resizer.sole, resizer.palazzi, resizer.palazziPath) = (sole.gameObject, palazzi.myGfx, paths.transform.Find("PathPalazzi").gameObject);
			(resizer.montagna1, resizer.gradient, resizer.basalto01) = (sole.montagna1, sole.gradientBg, sole.lava1);
			resizer.montagna2 = Obj("montagna2", bgs, null, typeof(MeshRenderer));
			resizer.basalto02rear = Obj("basalto02rear", bgs, null, typeof(MeshRenderer));
			// Both layers already have a MeshRenderer from the loop above; this gives them a blank
			// mesh.
			foreach (GameObject layer in new[] { sole.gradientBg, sole.lava1 }) layer.AddComponent<MeshFilter>().sharedMesh = new Mesh();
			foreach (string n in new[] { "terra1", "terra2" })
			{
				GameObject terra = Obj(n, bgs, null, typeof(MeshFilter), typeof(MeshRenderer));
				terra.GetComponent<MeshFilter>().sharedMesh = new Mesh();
				// The grounds are tinted 0.8 grey.
				terra.renderer.material.color = new Color(0.8f, 0.8f, 0.8f);
				var ground = terra.AddComponent<PixelPerfect_C>();
				(ground.arrText, ground.textureSize, ground.SpriteSize) = (new[] { new Texture2D(1024, 1024) }, new Vector2(1024, 1024), new Vector2(1024, 128));
				// The same scale rule as Quad: a 128 × misuraTextures pixel cell spans 4 units.
				ground.SIZEMultiplicator = 4f / (128f * (float)GameStats.misuraTextures);
				// BgResizer needs public fields named terra1 and terra2.
				typeof(BgResizer).GetField(n).SetValue(resizer, terra);
			}
			(resizer.posTextX, resizer.posTextY) = (new[] { 0, 0 }, new[] { 0, 512 });
			// what the finger's ray meets wherever the player swipes: a box as big as the view (BgResizer
			// sizes it), behind the play area and out of the way of the hero's rays
			resizer.cuboPerSwipe = Obj("cuboPerSwipe", bgs, null, typeof(BoxCollider));
			// The swipe box is centred on the view like the camera, at z = 50: behind the z = 21
			// play plane and farther from the camera at z = -20.
			resizer.cuboPerSwipe.transform.position = new Vector3(12f * 16f / 9f, 12f, 50f);
			// Fill comes after all explicit fields, so only the resizer's remaining ones are
			// created.
			Fill(resizer);

			GameObject intro = Obj("Intro");
			var introScript = intro.AddComponent<IntroGameScript>();
			// The bat needs a Rigidbody.
			introScript.bat = Obj("bat", intro, null, typeof(Rigidbody));
			Fill(introScript);

			GameObject colosso = Obj("Colosso", null, null, typeof(AudioSource));
			var colossoScript = colosso.AddComponent<ColossoScript>();
			colossoScript.myCam = cam;
			colossoScript.myTesta3D = Model(colosso, "testa", "Respiro1", "Respiro2", "Morso1", "Morso2", "morde2");
			colossoScript.listaAnimazioni = new[] { "Respiro1", "Respiro2", "Morso1", "Morso2" };
			colossoScript.audios = Clips(2);
			colossoScript.tiles = tilesBox;
			Fill(colossoScript);
			// The colossus starts at x = -20, left of the view's edge at x = 0.
			colosso.transform.position = new Vector3(-20, 12, 30);

			// The BoxCollider passed here is the one Trigger makes a trigger; myCol below refers
			// to it.
			GameObject mano = Trigger("ColossoManona", null, "Manona", typeof(AudioSource), typeof(BoxCollider));
			var manona = mano.AddComponent<GestoreManona>();
			manona.myGameobj = mano;
			manona.colossoObj = colosso; manona.colossoTr = colosso.transform; manona.testa3D = colossoScript.myTesta3D.transform;
			manona.mano3D = Model(mano, "mano", "manoApre1", "manoApre2", "manoApre3", "manoChiude", "manoSpasmo");
			manona.aniApre1 = "manoApre1"; manona.aniApre2 = "manoApre2"; manona.aniChiusura = "manoChiude";
			manona.aniSpasmo = "manoSpasmo"; manona.startAnimaz = "manoApre1";
			manona.myCol = mano.collider;
			manona.aloneGfx = Obj("alone", mano, null, typeof(MeshRenderer));
			manona.aloneTr = manona.aloneGfx.transform;
			manona.uiHud = ui;
			manona.gestoreSwipe = Obj("gestoreSwipe", mano);
			var swipe = manona.gestoreSwipe.AddComponent<SwipeDetector>();
			swipe.mano = mano; swipe.hud = ui;
			manona.gestLvl = level;
			manona.manonaFront = Obj("manonaFront", mano);
			manona.manonaFront3D = Model(manona.manonaFront, "manonaFront3D", "manoEntra", "manoApre3");
			manona.manonaFrontTrigger = Trigger("manonaFrontTrigger", manona.manonaFront, "Manona");
			// Deactivating the front hand also hides its model and trigger.
			manona.manonaFront.SetActive(false);
			GameObject cerchio = Obj("CerchioDellaMorte", uiRoot);
			var runaRotante = cerchio.AddComponent<GestoreMossaRunaRotante>();
			runaRotante.gemma1 = Obj("gemma1", cerchio, null, typeof(UISprite), typeof(AudioSource)).GetComponent<UISprite>();
			runaRotante.gemma2 = Obj("gemma2", cerchio, null, typeof(UISprite), typeof(AudioSource)).GetComponent<UISprite>();
			runaRotante.gemma3 = Obj("gemma3", cerchio, null, typeof(UISprite), typeof(AudioSource)).GetComponent<UISprite>();
			Fill(runaRotante);
			// The circle move's widgets are filled before it is switched off. The same object is
			// given to both GestoreManona and GestoreMosseScript.
			cerchio.SetActive(false);
			manona.mossaCerchioDellaMorte = cerchio;
			Fill(manona);

			GameObject freccia = Obj("EnemyFreccia", null, null, typeof(AudioSource));
			var frecciaScript = freccia.AddComponent<FrecciaMove>();
			// The arrow's graphic is its trigger and carries its own check script and trail.
			frecciaScript.gfx = Trigger("gfx", freccia, "EnemyFreccina", typeof(TrailRenderer), typeof(FlyingElemColliderCheck));
			frecciaScript.gfx.GetComponent<FlyingElemColliderCheck>().esplosione = wood;
			Quad(frecciaScript.gfx, 64, 64);
			frecciaScript.uiHud = ui;
			frecciaScript.hero = hero;

			GameObject gem = Trigger("BonusGemma", null, "BonusGemma", typeof(MeshRenderer));
			var gemScript = gem.AddComponent<BonusGemmaScript>();
			gemScript.myTrail = Obj("scia", gem, null, typeof(TrailRenderer)).GetComponent<TrailRenderer>();
			Quad(Obj("gfx", gem), 48, 48);
			// The gem starts at x = 52, past the view's right edge.
			gem.transform.position = new Vector3(52, 8, 21);

			GameObject bomba = Trigger("Bomba", null, "EnemyImmortal", typeof(Rigidbody), typeof(SphereCollider));
			var bombaScript = bomba.AddComponent<GestoreBomba>();
			bombaScript.cam = cam;
			bombaScript.esplosioneSangue = blood.particleEmitter;
			Fill(bombaScript);
			// The left border is a trigger at x = -2, just left of the view, with no script.
			Trigger("BordoSin", null, "BordoSin").transform.position = new Vector3(-2, 12, 21);

			GameObject segnaDito = Obj("SegnaDito", null, "SegnaDito", typeof(TrailRenderer));
			GameObject cubetti = Obj("Cubetti");
			var cubi = cubetti.AddComponent<GestoreCubi>();
			for (int i = 0; i < 4; i++)
			{
				var runa = Obj("c" + i, cubetti).AddComponent<CuboRuna>();
				// Each rune box is given its index 0 to 3 and shares the HUD and finger-trail
				// objects.
				runa.id = i; runa.hud_gObj = ui; runa.dito = segnaDito;
				// GestoreCubi needs public fields c0 to c3, each holding its rune box's object.
				typeof(GestoreCubi).GetField("c" + i).SetValue(cubi, runa.gameObject);
			}

			GameObject gigante = Obj("GiganteGiallo", null, "GiganteGiallo", typeof(AudioSource));
			var scontro = gigante.AddComponent<ScontroGiganteScript>();
			scontro.child = Model(gigante, "gigante", "attackJump", "run", "runJump", "charge");
			scontro.fuocoSotto = Emitter(gigante, "fuocoSotto");
			Fill(scontro);

			GameObject mosse = Obj("MosseElementi", null, "Mosse", typeof(AudioSource));
			var mosseScript = mosse.AddComponent<GestoreMosseScript>();
			mosseScript.hero = hero; mosseScript.hud = ui; mosseScript.segnaDito = segnaDito;
			// A null tag leaves this trigger untagged.
			mosseScript.giganteMossaSlice = Trigger("giganteMossaSlice", mosse, null);
			Model(mosseScript.giganteMossaSlice, "model", "attackJump", "exult", "fall");
			mosseScript.aloneGfx = Obj("alone", mosse, null, typeof(MeshRenderer));
			mosseScript.alone = mosseScript.aloneGfx;
			mosseScript.mossaCerchioDellaMorte = cerchio;
			mosseScript.esplSotto = Emitter(mosse, "esplSotto").particleEmitter;
			Fill(mosseScript);
			player.objMossa = mosse;
			// tendinaBg has no explicit assignment, so it is Fill's child, which starts inactive.
			mosseScript.tendinaBg.SetActive(false);

			GameObject terremoto = Obj("ManoSlapScreen", null, "ManoSlapScreen", typeof(AudioSource));
			Fill(terremoto.AddComponent<ManoTerremoto>());
			GameObject flyingGiant = Obj("MossaFlyingGiant", uiRoot, null, typeof(AudioSource));
			var flying = flyingGiant.AddComponent<GestoreMossaFlyingGiant>();
			GameObject deadZone = Trigger("DeadZone", null, "DeadZone");
			deadZone.transform.position = new Vector3(21, -6, 21);
			deadZone.transform.localScale = new Vector3(200, 2, 40);
			// An EndHero root whose only content is a wharr1_1 child.
			Obj("wharr1_1", Obj("EndHero"));

			// The tutorial pieces: spikes that pass by, the enemy to strike, the bottle and the bonus.
			GameObject tutorial = Obj("Tutorial");
			// All three tutorial spikes share this one array, filled in order: spikesTutorial1 at
			// index 0, up to spikesTutorial3 at index 2.
			var group = new Transform[3];
			for (int i = 1; i <= 3; i++)
			{
				GameObject s = Trigger("spikesTutorial" + i, tutorial, null);
				var st = s.AddComponent<SpikesColliderTutorial>();
				st.id = i; st.group = group; st.child = Model(s, "punte"); st.legnoEsplosione = wood;
				// All three tutorial spikes start at the same spot, (60, 7, 21).
				s.transform.position = new Vector3(60, 7, 21);
				group[i - 1] = s.transform;
			}
			GameObject spikes2 = Trigger("spikesTutorial4", tutorial, null);
			var st2 = spikes2.AddComponent<SpikesColliderTutorial2>();
			st2.child = Model(spikes2, "punte"); st2.legnoEsplosione = wood;
			spikes2.transform.position = new Vector3(60, 7, 21);
			GameObject tutBottle = Trigger("boccettaTutorial", tutorial, "Boccetta", typeof(Rigidbody), typeof(BoccettaScriptTutorial));
			tutBottle.transform.position = new Vector3(60, 9, 21);
			GameObject tutBonus = Trigger("bonusTutorial", tutorial, "BonusGenerico");
			GameObject tutBonusGfx = Obj("gfx", tutBonus);
			Quad(tutBonusGfx, 48, 48);
			var tutBonusScript = tutBonus.AddComponent<BonusGenericoScript>();
			tutBonusScript.gfx = tutBonusGfx;
			tutBonus.AddComponent<BonusTutorial>().scp = tutBonusScript;
			tutBonus.transform.position = new Vector3(60, 12, 21);
			GameObject enTutorial = Obj("enTutorial", null, null, typeof(AudioSource));
			var enTutorialMove = enTutorial.AddComponent<SparoCannone>();
			// The tutorial enemy's check child is named "collider" like the pooled enemies', but
			// it carries the EnemyTutorial tag.
			GameObject enTutorialCheck = Trigger("collider", enTutorial, "EnemyTutorial");
			enTutorialMove.@base = enTutorialCheck;
			var enTutorialScript = enTutorialCheck.AddComponent<Element3DCCTutorial>();
			enTutorialScript.child = Model(enTutorialCheck, "model", "run", "stayJump", "exult", "stunned", "doubleJump", "attackJump");
			enTutorialScript.prefabEsplosione = blood;
			enTutorial.transform.position = new Vector3(40, 8, 21);
			// The tutorial enemy starts inactive and cannot be found by path until it is switched
			// on.
			enTutorial.SetActive(false);

			// The level manager.
			var levelScript = level.AddComponent<LevelScript>();
			levelScript.hero = hero;
			levelScript.myCamObj = cam;
			levelScript.tilesBox = tilesBox;
			// The rain gets both a ParticleEmitter and a ParticleAnimator.
			levelScript.pioggia = Obj("Pioggia", level, null, typeof(ParticleEmitter), typeof(ParticleAnimator));
			levelScript.uiHud = ui;
			levelScript.segnaDito = segnaDito;
			levelScript.enemy3D1 = enemy1; levelScript.enemy3D2 = enemy2; levelScript.enemy3D3 = enemy3;
			levelScript.enemy3D4 = enemy4; levelScript.enemy3D5 = enemy5; levelScript.enemy3D6gigante = giant;
			levelScript.enemyFlyer01 = flyer; levelScript.enemyRoccia = rock; levelScript.enemyPunteAnimate = punte3D;
			levelScript.bonus = gem;
			levelScript.bomba = bomba;
			// All five level sounds are children of the level object with blank clips and
			// playOnAwake off.
			levelScript.music = Sfx(level, "music");
			levelScript.sfxCheckPoint = Sfx(level, "sfxCheckPoint");
			levelScript.sfxBomba = Sfx(level, "sfxBomba");
			levelScript.sfxDead = Sfx(level, "sfxDead");
			levelScript.sfxAdunata = Sfx(level, "sfxAdunata");
			levelScript.cubetti = cubetti;
			levelScript.gestoreCubi = cubi;
			levelScript.gestoreMossa = mosse;
			levelScript.effettoDaSotto = Emitter(level, "effettoDaSotto");
			levelScript.enTutorial = enTutorial;
			levelScript.oscillaScr = oscilla;
			levelScript.gObjSpawner = spawnerObj;
			levelScript.scenaKiller = killer;
			levelScript.gameOverObj = gameOver;
			levelScript.gobjMOssaFlyingGiant = flyingGiant;

			// The HUD, its pause panel and buttons.
			var hud = ui.AddComponent<HudManager>();
			hud.scenaKiller = killer;
			hud.swipeCubi = cubetti;
			hud.gr_combo = Obj("gr_combo", ui, null, typeof(UIAnchor));
			hud.combo_num = Obj("combo_num", hud.gr_combo, null, typeof(UILabel)).GetComponent<UILabel>();
			hud.anchorPP = Obj("anchorPP", ui, null, typeof(UIAnchor)).GetComponent<UIAnchor>();
			// Four pp sprites sit 16 pixels apart: x = 0, 16, 32 and 48.
			for (int i = 0; i < 4; i++) Obj("pp" + i, hud.anchorPP.gameObject, null, typeof(UISprite)).transform.localPosition = new Vector3(i * 16, 0, 0);
			hud.anchorRifTR = Obj("anchorRifTR", ui, null, typeof(UIAnchor)).GetComponent<UIAnchor>();
			// This reference anchor is set to (640, 360), and the pair-press move is given the
			// same anchor below.
			hud.anchorRifTR.transform.localPosition = new Vector3(640, 360, 0);
			hud.skipLabel = Obj("skipLabel", ui, null, typeof(UISprite), typeof(UIButtonColor)).GetComponent<UISprite>();
			// Skipping the tutorial sends OnSkipTutorial to the level object, not to the HUD.
			Button(hud.skipLabel.gameObject, level, "OnSkipTutorial");
			hud.capitello_btn = Obj("capitello_btn", ui, null, typeof(UISprite)).GetComponent<UISprite>();
			Button(hud.capitello_btn.gameObject, ui, "AttivaBonus");
			hud.rateGObj = Obj("rate", ui, null, typeof(RaterCaller));
			hud.pausePanel = Obj("pausePanel", ui, null, typeof(UIPanel));
			Button(Obj("resumeBtn", hud.pausePanel, null, typeof(UISprite)), ui, "OnResume");
			Button(Obj("quitBtn", hud.pausePanel, null, typeof(UISprite)), ui, "OnQuit");
			Button(Obj("rateBtn", hud.pausePanel, null, typeof(UISprite)), ui, "OnRate");
			GameObject vibration = Button(Obj("vibrationBtn", hud.pausePanel, null, typeof(UISprite)), ui, "OnVibration");
			hud.vibrationLabel = Obj("vibrationLabel", vibration, null, typeof(UILabel)).GetComponent<UILabel>();
			// The bracketed hex is NGUI's inline colour code, so ON shows in red.
			hud.vibrationLabel.text = "VIBRATION [ff0000]ON";
			Button(Obj("pauseBtn", ui, null, typeof(UISprite)), ui, "onPanelPauseButton");
			hud.checkPointTxt = Obj("checkPointTxt", ui, null, typeof(UILabel)).GetComponent<UILabel>();
			hud.checkPointTxt.text = "CHECKPOINT";
			Fill(hud);
			// shareGObj is one of Fill's children, switched off at once.
			hud.shareGObj.SetActive(false);
			// the ink stain fades in from hidden; the death sprites show with the game-over panel
			hud.macchia.alpha = 0;
			// Both death sprites are moved under the game-over panel, so they show and hide with
			// it.
			hud.gOver_sprite.transform.parent = hud.gOverBlood_sprite.transform.parent = hud.panelGameOver.transform;
			Obj("UIAd", uiRoot).AddComponent<GamePauseAd>();

			// The moves' inputs: the flying giant's body and skull buttons, the finger trail that
			// strikes the hand, and the pair-press move on its own object (no script starts it: `send UIRoot/MossaCoppiaClick GoMossa`).
			flying.flyG = Trigger("FlyingGiant", null, "EnemyImmortal").transform;
			Model(flying.flyG.gameObject, "model");
			// The flying giant waits at (60, 16, 21), inactive until a script switches it on.
			flying.flyG.position = new Vector3(60, 16, 21);
			flying.flyG.gameObject.SetActive(false);
			for (int i = 1; i <= 3; i++)
			{
				GameObject skull = Obj("skull" + i, flyingGiant, null, typeof(BoxCollider), typeof(UIButton), typeof(UISprite));
				var skullBtn = skull.GetComponent<UIButton>();
				// Skull i calls OnPressSkull i on the move's component.
				skullBtn.onClick.Add(new EventDelegate(flying, "OnPressSkull" + i));
				// Each skull's button starts disabled.
				skullBtn.enabled = false;
				typeof(GestoreMossaFlyingGiant).GetField("skull" + i).SetValue(flying, skullBtn);
				// GestoreMossaFlyingGiant needs public fields skull1 to skull3 and skull1_sp to
				// skull3_sp.
				typeof(GestoreMossaFlyingGiant).GetField("skull" + i + "_sp").SetValue(flying, skull.GetComponent<UISprite>());
			}
			Fill(flying);
			// These four widgets come from Fill and start fully transparent.
			flying.panelloMossa.alpha = flying.runaTutorial.alpha = flying.skullTutorial.alpha = flying.dito.alpha = 0;
			var swipeRune = segnaDito.AddComponent<SwipeRune>();
			// The finger trail gets a trigger sphere.
			segnaDito.AddComponent<SphereCollider>().isTrigger = true;
			swipeRune.mano = mano;
			swipeRune.explos = blood;
			Fill(swipeRune);
			GameObject pairsObj = Obj("MossaCoppiaClick", uiRoot);
			var pairs = pairsObj.AddComponent<GestoreMossaCoppiaClick>();
			pairs.panelElementi = W<UIPanel>(pairsObj, "panelElementi");
			for (int p = 0; p < 6; p++)
			{
				// p % 2 picks 1 or 2 and p / 2 picks a, b or c. So p = 0 is coppia1_a, p = 1 is
				// coppia2_a, and p = 5 is coppia2_c.
				string name = "coppia" + (p % 2 + 1) + "_" + "abc"[p / 2];
				UISprite sp = W<UISprite>(pairs.panelElementi.gameObject, name);
				sp.gameObject.AddComponent<BoxCollider>();
				foreach (bool press in new[] { true, false })
				{
					var m = sp.gameObject.AddComponent<UIButtonMessage>();
					m.target = pairsObj;
					// Each pair sprite gets two senders, one for OnPress and one for OnRelease.
					m.trigger = press ? UIButtonMessage.Trigger.OnPress : UIButtonMessage.Trigger.OnRelease;
					// Both sprites of a pair share a number: p = 2 and p = 3 both send onPressC2
					// and onReleaseC2.
					m.functionName = (press ? "onPressC" : "onReleaseC") + (p / 2 + 1);
				}
				// GestoreMossaCoppiaClick needs a public field for each of the six names.
				typeof(GestoreMossaCoppiaClick).GetField(name).SetValue(pairs, sp);
			}
			pairs.anchorRifTR = hud.anchorRifTR;
			pairs.manona = mano;
			pairs.manonaFront = manona.manonaFront;
			// The panel holding the pair sprites starts inactive.
			pairs.panelElementi.gameObject.SetActive(false);

			// The game-over screen, hidden until the level shows it.
			GameOverScreen(gameOver, uiRoot.GetComponent<UIRoot>(), false);
			// The game-over screen is built while its object is still active, and only then
			// switched off.
			gameOver.SetActive(false);

			// The scene destroyer: every piece it tears down at the end of the level.
			var destroyer = killer.AddComponent<ScenaDestroyer>();
			destroyer.levelGobj = level; destroyer.introMuro = intro; destroyer.colosso = colosso; destroyer.mano = mano;
			destroyer.hero = hero; destroyer.bgs = bgs; destroyer.sole = sole.gameObject; destroyer.palazzi = palazzi.gameObject;
			destroyer.myCamObj = cam; destroyer.freccia = freccia; destroyer.tilesBox = tilesBox; destroyer.pioggia = levelScript.pioggia;
			destroyer.uiHud = ui; destroyer.segnaDito = segnaDito; destroyer.giganteGiallo = gigante; destroyer.manoTerremoto = terremoto;
			destroyer.esplosioni = explosions; destroyer.bonus = gem; destroyer.bomba = bomba; destroyer.cubetti = cubetti;
			destroyer.mosseCubetti = mosse; destroyer.deadZone = deadZone;
			// The smoke effect is the destroyer's own child, so it is not in the list of pieces
			// torn down.
			destroyer.smokeVario = Obj("smokeVario", killer, null, typeof(ParticleEmitter));
		}

		// ==== 7GameWin, the chapter's end: the game-over screen in its win form (GameOverScene with
		// isWinScene), its awards and the post to share the result. ====

		/// <summary>The game-over screen on `go`: GameOverScene and its buttons, the awards, and the
		/// Facebook post panel, off-screen until the share button opens it.</summary>
		static void GameOverScreen(GameObject go, UIRoot root, bool isWinScene)
		{
			var over = go.AddComponent<GameOverScene>();
			var awards = go.AddComponent<AchivementManager>();
			var share = go.AddComponent<UniShareSample>();
			// The same screen builder serves both scenes; only this flag differs, false from the
			// level and true from 7GameWin.
			over.isWinScene = isWinScene;
			over.achivMan = awards;
			over.nguiUIroot = root;
			// The three buttons send to the screen's object, where GameOverScene and the other two
			// scripts sit.
			over.tryAgainBtn = Btn(go, "tryAgainBtn", go, "OnTryAgainPress");
			over.homeBtn = Btn(go, "homeBtn", go, "OnHomePress");
			over.shareBtn = Btn(go, "shareBtn", go, "OnPressShare");
			over.wwwGameSaver = Obj("wwwGameSaver", go);
			// The saver object starts inactive, like the one on the intro.
			over.wwwGameSaver.SetActive(false);
			// Fill runs after the buttons, so they are kept.
			Fill(over);
			// The awards' prev and next are UIButtons that also get a collider and a
			// UIButtonMessage.
			awards.prev = Button(Obj("prev", go, null, typeof(UIButton)), go, "OnPressPrev").GetComponent<UIButton>();
			awards.next = Button(Obj("next", go, null, typeof(UIButton)), go, "OnPressNext").GetComponent<UIButton>();
			Fill(awards);
			share.gover_gobj = go;
			share.gObjSave = over.wwwGameSaver;
			// The share button's object gets a UIButton on top of its sprite and UIButtonMessage.
			share.shareBtn = over.shareBtn.gameObject.AddComponent<UIButton>();
			GameObject post = (share.panelPost = W<UIPanel>(go, "panelPost")).gameObject;
			share.labelPost = W<UILabel>(post, "labelPost");
			share.scudo = W<UISprite>(post, "scudo");
			share.labelScudo = W<UILabel>(share.scudo.gameObject, "labelScudo");
			// The shield and its label start hidden inside the post panel.
			share.scudo.gameObject.SetActive(false);
			Btn(post, "postBtn", go, "OnConfirmPost");
			Btn(post, "closeBtn", go, "OnPressClose");
			// Fill runs last on the share script, after every field set above.
			Fill(share);
		}

		static void BuildWin()
		{
			GameObject root = Obj("UIRoot", null, null, typeof(UIRoot));
			Obj("Camera", root, "MainCamera", typeof(Camera));
			// The win scene reuses the game-over screen with isWinScene set to true, under its own
			// UIRoot and camera.
			GameOverScreen(Obj("UIGameOver", root), root.GetComponent<UIRoot>(), true);
		}
	}
}
