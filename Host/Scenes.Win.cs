// 7GameWin, the chapter's end: the game-over screen in its win form (GameOverScene with
// isWinScene), its awards and the post to share the result.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildWin()
		{
			GameObject root = Obj("UIRoot", null, null, typeof(UIRoot));
			Obj("Camera", root, "MainCamera", typeof(Camera));
			GameObject win = Obj("UIGameOver", root);
			var over = win.AddComponent<GameOverScene>();
			var awards = win.AddComponent<AchivementManager>();
			var share = win.AddComponent<UniShareSample>();
			over.isWinScene = true;
			over.achivMan = awards;
			over.nguiUIroot = root.GetComponent<UIRoot>();
			over.tryAgainBtn = Btn(win, "tryAgainBtn", win, "OnTryAgainPress");
			over.homeBtn = Btn(win, "homeBtn", win, "OnHomePress");
			over.shareBtn = Btn(win, "shareBtn", win, "OnPressShare");
			over.wwwGameSaver = Obj("wwwGameSaver", win);
			over.wwwGameSaver.SetActive(false);
			Fill(over);
			awards.prev = Button(Obj("prev", win, null, typeof(UIButton)), win, "OnPressPrev").GetComponent<UIButton>();
			awards.next = Button(Obj("next", win, null, typeof(UIButton)), win, "OnPressNext").GetComponent<UIButton>();
			Fill(awards);
			share.gover_gobj = win;
			share.shareBtn = over.shareBtn.gameObject.AddComponent<UIButton>();
			share.panelPost = W<UIPanel>(win, "panelPost");
			Btn(share.panelPost.gameObject, "postBtn", win, "OnConfirmPost");
			Btn(share.panelPost.gameObject, "closeBtn", win, "OnPressClose");
			Fill(share);
		}
	}
}
