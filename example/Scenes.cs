// The host's part: lays out the Login, Lobby and Loading scenes and the lobby's prefabs (engine
// assets), building only the objects and fields that the scripts look up, as the engine would when
// loading them.
using System;
using UnityEngine;

public static class Scenes
{
	public static GameObject Node(GameObject parent, string name, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) { go.transform.parent = parent.transform; go.transform.localPosition = Vector3.zero; }
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	public static T Get<T>(GameObject go, string path) where T : Component
	{
		return go.transform.Find(path).GetComponent<T>();
	}

	static GameObject Label(GameObject parent, string name) { return Node(parent, name, typeof(UISysFontLabel)); }
	static GameObject Sprite(GameObject parent, string name) { return Node(parent, name, typeof(UISprite)); }

	static GameObject ImageButton(GameObject parent, string name, params Type[] scripts)
	{
		GameObject button = Node(parent, name, typeof(UIImageButton));
		foreach (Type t in scripts) button.AddComponent(t);
		Sprite(button, "Background");
		return button;
	}

	/// <summary>Lays out each scene when the game loads it.</summary>
	public static void Install()
	{
		EngineHost.SceneLoaded = level =>
		{
			if (level == "Lobby") Lobby();
			else if (level == "Loading") Node(null, "Loading", typeof(BLLoadingInit));
			else if (level.StartsWith("scene")) GameSceneLoader?.Invoke(level);
		};
		RegisterLobbyResources();
	}

	/// <summary>A game scene's layout, which only the tests of play give.</summary>
	public static Action<string> GameSceneLoader;

	public static BLLoginInit Login()
	{
		var login = new GameObject("LoginInit");
		login.SetActive(false);
		BLLoginInit init = login.AddComponent<BLLoginInit>();
		init.atlasRefLogin = new UIAtlas(); init.atlasRef1 = new UIAtlas(); init.atlasRef2 = new UIAtlas(); init.atlasRef3 = new UIAtlas();
		init.GKFontRef = new UIFont(); init.LVFontRef = new UIFont(); init.SPFontRef = new UIFont();
		Node(null, "Panel");
		login.SetActive(true);
		return init;
	}

	public static BLLobbyInit Lobby()
	{
		GameObject panel = Node(Node(Node(null, "UI Root (2D)"), "UI Camera"), "Panel");
		GameObject initGo = new GameObject("Init");
		initGo.SetActive(false);
		initGo.AddComponent<AudioSource>();
		BLLobbyInit init = initGo.AddComponent<BLLobbyInit>();
		init.basketball = Sprite(panel, "basketball").GetComponent<UISprite>();
		init.nameLabel = Label(panel, "nameLabel").GetComponent<UISysFontLabel>();
		init.avatarSp = Sprite(panel, "avatarSp");
		init.avatarSp.transform.localScale = new Vector3(80, 80, 1);
		init.avatarTex = Node(panel, "avatarTex", typeof(UITexture));
		init.whistleLabel = Label(panel, "whistleLabel").GetComponent<UISysFontLabel>();
		init.timeLabel = Label(panel, "timeLabel").GetComponent<UISysFontLabel>();
		init.singleButton = ImageButton(panel, "singleButton", typeof(BLShowStage));
		init.singleButton.GetComponent<BLShowStage>().prefabStage = StageView();
		init.fbButton = Node(panel, "fbButton", typeof(BLFacebookLogin));
		init.loginLabel = Label(init.fbButton, "loginLabel").GetComponent<UISysFontLabel>();
		init.lifeSRButton = Node(panel, "lifeSRButton", typeof(BLShowLifeScroll));
		init.lifeSRButton.GetComponent<BLShowLifeScroll>().prefabLifeScroll = LifeScrollView();
		init.lifeSRLabel = Label(init.lifeSRButton, "lifeSRLabel").GetComponent<UISysFontLabel>();
		init.mailGO = Sprite(init.lifeSRButton, "mail");
		Node(panel, "lifeButton", typeof(BLShowLife)).GetComponent<BLShowLife>().prefabLife = LifeView();
		Node(panel, "settingButton", typeof(BLShowSetting)).GetComponent<BLShowSetting>().prefabSetting = SettingView();
		Node(panel, "shopButton", typeof(BLShowBuyBall));
		initGo.SetActive(true);
		return init;
	}

	static GameObject View(string name, string tag, Action<GameObject> build)
	{
		return EngineHost.Prefab(name, view => { view.tag = tag; build(view); });
	}

	public static GameObject StageView()
	{
		return View("stageView", "stageViewTag", v =>
		{
			v.AddComponent<BLStageInit>();
			Sprite(v, "title");
			ImageButton(v, "closeButton2", typeof(BLCloseStage));
			Sprite(v, "stageNo");
			ImageButton(v, "stageButton", typeof(BLShowLevel));
			Node(v, "leftButton", typeof(BLStageLeft));
			Node(v, "rightButton", typeof(BLStageRight));
		});
	}

	public static GameObject LevelView()
	{
		GameObject item = EngineHost.Prefab("lvItem", i =>
		{
			i.AddComponent<BLLvItemMove>().prefabReady = ReadyView();
			Node(i, "lvNumber", typeof(UILabel));
			Sprite(i, "lvSprite"); Sprite(i, "lvStar1"); Sprite(i, "lvStar2"); Sprite(i, "lvStar3");
		});
		return View("levelView", "levelViewTag", v =>
		{
			Sprite(v, "lvNumber");
			Sprite(v, "title");
			ImageButton(v, "closeButton2", typeof(BLCloseLevel));
			GameObject dots = Node(v, "dotPanel");
			BLLevelInit init = Node(v, "levelPanel", typeof(UIPanel), typeof(BLLvPanelMove), typeof(BLLevelInit)).GetComponent<BLLevelInit>();
			init.prefabItem = item;
			init.prefabGray = EngineHost.Prefab("gray", g => g.AddComponent<UISprite>());
			init.prefabYellow = EngineHost.Prefab("yellow", g => g.AddComponent<UISprite>());
			init.dotPanel = dots.transform;
		});
	}

	public static GameObject ReadyView()
	{
		return View("readyView", "readyViewTag", v =>
		{
			GameObject buyBall = Node(v, "buyBall");
			for (int i = 1; i <= 6; i++)
			{
				GameObject buyItem = Node(buyBall, "buyItem" + i, typeof(BLReadyBuyBall));
				buyItem.GetComponent<BLReadyBuyBall>().ball_id = i;
				Sprite(buyItem, "bg"); Sprite(buyItem, "lock");
			}
			GameObject rankPanel = Node(v, "rankPanel", typeof(UIPanel));
			Node(rankPanel, "grid", typeof(UIGrid));
			v.AddComponent<BLReadyInit>().rankPanel = rankPanel.GetComponent<UIPanel>();
			Label(v, "playLabel"); Sprite(v, "levelTitle"); Node(v, "levelNo", typeof(UILabel)); Label(v, "titleLabel");
			Node(v, "arrow"); Sprite(v, "rankDot"); Sprite(v, "buyDot");
			Node(v, "playButton", typeof(BLLoadGame)).GetComponent<BLLoadGame>().prefabLife = LifeView();
			Node(v, "closeButton", typeof(BLCloseReady));
			Node(v, "changeButton", typeof(BLReadyChangeView));
		});
	}

	public static GameObject LifeView()
	{
		return View("lifeView", "lifeViewTag", v =>
		{
			v.AddComponent<BLLifeInit>();
			Sprite(v, "bgSprite"); Sprite(v, "title");
			Node(v, "closeButton1", typeof(BLCloseLife));
			ImageButton(v, "closeButton2", typeof(BLCloseLife));
			Label(v, "contentLabel");
			Label(ImageButton(v, "connectButton", typeof(BLConnectFB)), "label");
			Label(Node(v, "addButton", typeof(BLAddLife)), "label");
			Label(v, "nextLabel"); Label(v, "timeLabel");
			Node(v, "leftLight"); Node(v, "rightLight"); Node(v, "whistle");
		});
	}

	public static GameObject SettingView()
	{
		return View("settingView", "settingViewTag", v =>
		{
			v.AddComponent<BLSettingInit>();
			Sprite(v, "title"); Label(v, "musicTitle"); Label(v, "soundTitle");
			Node(v, "musicOnBg", typeof(UISprite), typeof(BLMusicOn)); Label(v, "musicOnTxt");
			Node(v, "musicOffBg", typeof(UISprite), typeof(BLMusicOff)); Label(v, "musicOffTxt");
			Node(v, "soundOnBg", typeof(UISprite), typeof(BLSoundOn)); Label(v, "soundOnTxt");
			Node(v, "soundOffBg", typeof(UISprite), typeof(BLSoundOff)); Label(v, "soundOffTxt");
			Node(v, "contactLabel", typeof(UISysFontLabel), typeof(BLContactUs)); Label(v, "versionLabel");
			ImageButton(v, "closeButton2", typeof(BLCloseSetting));
		});
	}

	public static GameObject BuyBallView()
	{
		return View("buyBallView", "buyBallViewTag", v =>
		{
			v.AddComponent<BLBuyBallInit>();
			for (int i = 1; i <= 6; i++)
			{
				GameObject item = Node(v, "ballItem" + i, typeof(BLBuyBall));
				item.GetComponent<BLBuyBall>().ball_id = i;
				Sprite(item, "bg"); Sprite(item, "lock");
			}
			Label(Node(v, "restoreButton", typeof(BLRestore)), "restoreLabel");
			ImageButton(v, "closeButton2", typeof(BLCloseBuyBall));
		});
	}

	public static GameObject LifeScrollView()
	{
		GameObject cell = EngineHost.Prefab("lifeCell", c =>
		{
			c.AddComponent<UIPanel>();
			c.AddComponent<BLSelectLife>();
			Node(c, "checkbox", typeof(UICheckbox)).tag = "lifeCheckboxTag";
			Label(c, "textLabel");
		});
		return View("lifeScrollView", "lifeScrollViewTag", v =>
		{
			BLLifeScrollViewInit init = v.AddComponent<BLLifeScrollViewInit>();
			init.titleSp = Sprite(v, "title").GetComponent<UISprite>();
			init.allLabel = Label(Node(v, "allButton", typeof(BLSelectLives)), "allLabel").GetComponent<UISysFontLabel>();
			init.sendRcvLabel = Label(Node(v, "sendButton", typeof(BLLifeSendRcv)), "sendRcvLabel").GetComponent<UISysFontLabel>();
			GameObject lifePanel = Node(v, "lifePanel", typeof(UIPanel));
			Node(lifePanel, "grid", typeof(UIGrid));
			init.lifePanel = lifePanel.GetComponent<UIPanel>();
			init.prefabLifeCell = cell;
			ImageButton(v, "closeButton2", typeof(BLCloseLifeScroll)).GetComponent<BLCloseLifeScroll>().lifeScroll = v;
		});
	}

	public static GameObject PopView(string name)
	{
		return EngineHost.Prefab(name, v =>
		{
			Label(v, "title"); Label(v, "message");
			GameObject yes = Node(v, "yesButton", typeof(BLClickPopYes), typeof(BLClosePopview));
			yes.GetComponent<BLClosePopview>().popView = v;
			Label(yes, "label");
			GameObject no = Node(v, "noButton", typeof(BLClickPopNo), typeof(BLClosePopview));
			no.GetComponent<BLClosePopview>().popView = v;
			Label(no, "label");
		});
	}

	static GameObject Cell(string name, params string[] children)
	{
		return EngineHost.Prefab(name, c =>
		{
			c.AddComponent<UIPanel>();
			foreach (string child in children) Node(c, child, child == "cellBg" ? typeof(UISprite) : typeof(UISysFontLabel));
		});
	}

	static void RegisterLobbyResources()
	{
		EngineHost.RegisterResource("GUI/popView", PopView("popView"));
		EngineHost.RegisterResource("GUI/popViewInGame", PopView("popViewInGame"));
		EngineHost.RegisterResource("GUI/popViewInGame2", PopView("popViewInGame2"));
		EngineHost.RegisterResource("GUI/levelView", LevelView());
		EngineHost.RegisterResource("GUI/lifeViewInGame", LifeView());
		EngineHost.RegisterResource("GUI/buyBallView", BuyBallView());
		foreach (string suffix in new[] { "", "InGame" })
		{
			EngineHost.RegisterResource("GUI/rankCell" + suffix, Cell("rankCell", "cellBg", "nameLabel", "coinLabel", "rankNo"));
			GameObject friendCell = Cell("friendCell", "cellBg", "fbLabel");
			friendCell.AddComponent<BLInviteFriend>();
			EngineHost.RegisterResource("GUI/friendCell" + suffix, friendCell);
		}
	}
}
