/*
 * Builds the scene that game-scene loads produce, and gives tests the input helpers to play in it.
 * Layout creates the root objects first. It then creates Judgment and Player inactive, fills their
 * prefab and ball fields, and activates both at the end. Play logs in, sets the stage and level,
 * loads Loading and presses TapToStart. Swipe, Tap, Drop and RunWithGround then feed touches,
 * placed balls and ground collisions frame by frame. Judgment and player look their objects up
 * again on each access.
 */
using System;
using System.Linq;
using UnityEngine;
using static Scenes;

/// <summary>
/// Lays out a game scene ("scene0".."scene2") with only the objects and prefabs the scripts look
/// up, and drives play: swipes through Input and the ground hits the engine stand-in does not detect.
/// </summary>
public abstract class PlayTest : GameTest
{
	/// <summary>
	/// The loader ignores its argument, so every game scene gets the same layout.
	/// </summary>
	protected PlayTest() { GameSceneLoader = _ => Layout(); }

	/// <summary>
	/// Range only counts here: each element is a new AudioClip, and n = 0 gives an empty array.
	/// </summary>
	static AudioClip[] Clips(int n) { return Enumerable.Range(0, n).Select(_ => new AudioClip()).ToArray(); }

	static GameObject Ball(string name)
	{
		// The components go in the prefab callback so that every clone carries them. Drop relies
		// on the Rigidbody and the BLBallHandle.
		return EngineHost.Prefab(name, b =>
		{
			b.AddComponent<Rigidbody>();
			b.AddComponent<AudioSource>();
			b.AddComponent<BLBallHandle>().shootSounds = Clips(3);
		});
	}

	/// <summary>
	/// Each label name adds two children, a UILabel and a UISysFontLabel with "_Sys" appended. For
	/// example, "Score" gives Score and Score_Sys. The group is returned so callers can add more
	/// children to it.
	/// </summary>
	static GameObject Labels(GameObject parent, string name, params string[] labels)
	{
		GameObject go = Node(parent, name);
		foreach (string l in labels) { Node(go, l, typeof(UILabel)); Node(go, l + "_Sys", typeof(UISysFontLabel)); }
		return go;
	}

	static GameObject Slider(GameObject parent, string name)
	{
		GameObject s = Node(parent, name, typeof(UISlider), typeof(AudioSource));
		// The slider's foreground is wired to its own Foreground child, so the slider needs no
		// lookup to find it.
		s.GetComponent<UISlider>().foreground = Node(s, "Foreground", typeof(UIFilledSprite)).transform;
		return s;
	}

	static GameObject UI()
	{
		// The nesting here forms the paths PlayTests read after its Panel prefix, such as Anchor
		// Bottom/BottomBar/LevelNum_Sys. Renaming or moving a node breaks those lookups.
		return EngineHost.Prefab("UI", root =>
		{
			root.AddComponent<UIRoot>();
			root.AddComponent<BLRootChange>();
			GameObject camera = Node(root, "UI Camera", typeof(Camera), typeof(BLCameraChange));
			GameObject panel = Node(Node(camera, "Anchor"), "Panel");
			GameObject top = Node(panel, "Anchor Top");
			GameObject bar = Labels(top, "TopBar", "Score");
			Node(bar, "PowerIcon", typeof(UISprite));
			Slider(bar, "PowerBar");
			Labels(bar, "Time", "TimeNum"); Labels(bar, "Ball", "BallNum"); Labels(bar, "Miss", "MissNum");
			Node(bar, "Head", typeof(UISprite)); Node(bar, "HeadFB", typeof(UITexture));
			GameObject wind = Labels(top, "WindBar", "WindNum");
			Node(wind, "WindFan", typeof(UISprite)); Node(wind, "WindIcon", typeof(UISprite));
			GameObject force = Node(Node(panel, "Anchor BottomLeft"), "ForceIndicator");
			Slider(force, "SlideDist"); Node(force, "Indicator", typeof(UISprite));
			GameObject bottom = Labels(Node(panel, "Anchor Bottom"), "BottomBar", "LevelNum", "OneStarNum", "TwoStarNum", "ThreeStarNum");
			Slider(bottom, "SlideScore");
			Node(panel, "PerScore", typeof(UILabel)); Node(panel, "PerScore_Sys", typeof(UISysFontLabel));
			Node(panel, "Nothing", typeof(UISprite)); Node(panel, "Hand", typeof(UISprite));
			// Both guide groups hold GuideTitle and GuideText labels. The tests read
			// GuideResultText/GuideTitle_Sys for the outcome of a guide shot.
			Labels(panel, "GuideText", "GuideTitle", "GuideText");
			Labels(panel, "GuideResultText", "GuideTitle", "GuideText");
			GameObject pause = Node(Node(panel, "Anchor TopRight"), "PauseButton", typeof(BLShowPause));
			// The pause view is its own prefab, so pausing creates pauseView(Clone), which the
			// tests find by that name.
			pause.GetComponent<BLShowPause>().prefabPauseView = PauseView();
			// SkipButton is the node SkipGuide clicks.
			Node(Node(Node(panel, "Anchor BottomRight"), "SkipButton", typeof(UIImageButton), typeof(BLSkipGuide)), "Background", typeof(UISprite));
			GameObject tap = Node(panel, "TapToStart", typeof(BLSPVUpdate));
			Node(tap, "Text", typeof(UISysFontLabel));
			Node(tap, "Button", typeof(BLTouchToStart));
			root.AddComponent<BLUIUpdate>();
		});
	}

	static GameObject PauseView()
	{
		return EngineHost.Prefab("pauseView", v =>
		{
			GameObject buttons = Node(v, "Buttons");
			Node(buttons, "Resume", typeof(BLPBResume)); Node(buttons, "Replay", typeof(BLPBReplay));
			Node(buttons, "SelectLevel", typeof(BLPBSelectLevel)); Node(buttons, "MainMenu", typeof(BLPBMainMenu));
			Node(v, "PausedWord", typeof(UISysFontLabel), typeof(BLSetPausedWord));
		});
	}

	/// <summary>
	/// This is the shared shape of the win and lose views. The build callback adds the view's own
	/// parts first. Then Frame/Buttons gets one child per button type, named after the type,
	/// followed by the level, current-score and high-score labels.
	/// </summary>
	static GameObject ResultView(string name, Action<GameObject> build, params Type[] buttons)
	{
		return EngineHost.Prefab(name, v =>
		{
			build(v);
			GameObject row = Node(Node(v, "Frame"), "Buttons");
			// Naming each button after its type lets tests reach it as Frame/Buttons/BLWBNext.
			foreach (Type t in buttons) Node(row, t.Name, t);
			Node(v, "LevelNum", typeof(UILabel)); Node(v, "LevelNum_Sys", typeof(UISysFontLabel));
			Node(v, "CurrentScore", typeof(UILabel)); Node(v, "CurrentScore_Sys", typeof(UISysFontLabel));
			Node(v, "HighScore", typeof(UILabel)); Node(v, "HighScore_Sys", typeof(UISysFontLabel));
		});
	}

	static void Layout()
	{
		GameObject sceneInit = Node(null, "SceneInit");
		// The object is inactive while BLSceneInit is added and given its atlas, so the
		// component's activation sees refGameAtlas already set.
		sceneInit.SetActive(false);
		sceneInit.AddComponent<BLSceneInit>().refGameAtlas = new UIAtlas();
		sceneInit.SetActive(true);
		GameObject lanBan = Node(null, "LanBan");
		// Drop places balls relative to LanQuan under this node. With LanQuan at this height, a
		// drop with offset 0 starts at y = 3.05 - 0.05 = 3.0.
		lanBan.transform.position = new Vector3(0, 3.05f, 0);
		GameObject mobile = Node(lanBan, "Mobile");
		Node(mobile, "LanWang", typeof(InteractiveCloth));
		Node(Node(mobile, "LanQuan"), "GuangXiao-1", typeof(Renderer));
		// AllBall is the parent Drop uses and the object RunWithGround scans; Ground supplies the
		// Collision that RunWithGround sends.
		Node(null, "AllBall");
		Node(null, "Ground");
		Node(null, "Main Camera", typeof(Camera), typeof(BLCameraChange));
		Node(null, "AD Camera", typeof(Camera), typeof(BLADCameraChange));
		Node(null, "AD Root", typeof(UIRoot), typeof(BLRootAdjustment));
		Node(null, "ComboSound", typeof(AudioSource));
		Node(null, "BGSound", typeof(AudioSource));

		GameObject judgmentGo = new GameObject("Judgment");
		// As with SceneInit, every field is set while the object is inactive, and both objects are
		// activated together at the end.
		judgmentGo.SetActive(false);
		judgmentGo.AddComponent<AudioSource>();
		BLJudgment judgment = judgmentGo.AddComponent<BLJudgment>();
		judgment.whistle = new AudioClip();
		judgment.cheers = Clips(4);
		judgment.prefabUI = UI();
		judgment.prefabReadyView = ReadyView();
		judgment.prefabWinView = ResultView("winView", v =>
		{
			v.AddComponent<BLWinUpdate>();
			for (int i = 1; i <= 3; i++) Node(Node(v, "Star" + i), "FG");
			Node(v, "NewRecord", typeof(UISprite)); Node(v, "SpriteYouWin", typeof(UISprite));
		}, typeof(BLWBNext), typeof(BLWBReplay), typeof(BLWBSelect), typeof(BLWBMainMenu));
		judgment.prefabLoseView = ResultView("loseView", v =>
		{
			v.AddComponent<BLLoseUpdate>();
			GameObject offers = Node(v, "Button");
			foreach (string get in new[] { "Get1", "Get2", "Get3" }) Labels(offers, get, get);
			Node(v, "SpriteYouFailed", typeof(UISprite));
		}, typeof(BLLBReplay), typeof(BLLBEndGame), typeof(BLLoseGetBuy));

		GameObject playerGo = new GameObject("Player");
		playerGo.SetActive(false);
		BLPlayerShoot player = playerGo.AddComponent<BLPlayerShoot>();
		player.ball = Ball("Ball").transform;
		// Range(2, 5) yields 2 to 6, so balls holds five prefabs, Ball2 through Ball6.
		player.balls = Enumerable.Range(2, 5).Select(i => Ball("Ball" + i).transform).ToArray();
		player.doubleBall = Ball("DoubleBall").transform;
		player.deathBall = Ball("DeathBall").transform;
		judgmentGo.SetActive(true);
		playerGo.SetActive(true);
	}

	/// <summary>
	/// These properties are not cached, so they follow whichever Judgment and Player exist after a
	/// replay or reload.
	/// </summary>
	protected BLJudgment judgment { get { return Find("/Judgment").GetComponent<BLJudgment>(); } }
	protected BLPlayerShoot player { get { return Find("/Player").GetComponent<BLPlayerShoot>(); } }

	/// <summary>From the lobby, plays the given level: Loading, the scene, then the tap to start.</summary>
	protected void Play(int stage, int level)
	{
		LoginToLobby();
		BLUtility.setCurrentStage(stage);
		BLUtility.setCurrentLevel(stage, level);
		// The scene name is set before Loading is loaded; the wait below passes only once the game
		// scene's tap button exists.
		BLDataShare.Instance.sceneName = "scene" + stage;
		Application.LoadLevel("Loading");
		Until(() => Find("/UI Root (2D)/UI Camera/Anchor/Panel/TapToStart/Button") != null);
		EngineHost.Run(1);
		Click(Find("/UI Root (2D)/UI Camera/Anchor/Panel/TapToStart/Button"));
		EngineHost.Run(1);
	}

	/// <summary>A swipe up of the given length, turned by the given angle from straight up.</summary>
	protected void Swipe(float length, float angle = 0)
	{
		var start = new Vector2(320, 100);
		// At angle 0 the swipe points straight up (+y), and positive angles turn toward +x. For
		// example, length 300 at 30° ends at (320 + 150, 100 + 259.8).
		var end = start + new Vector2(Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad)) * length;
		EngineHost.Touch(TouchPhase.Began, start); EngineHost.Frame();
		// The three Moved touches sit at one third, two thirds and the full distance, each
		// followed by a frame, so a swipe spans five frames.
		for (int i = 1; i <= 3; i++) { EngineHost.Touch(TouchPhase.Moved, start + (end - start) * (i / 3f)); EngineHost.Frame(); }
		EngineHost.Touch(TouchPhase.Ended, end); EngineHost.Frame();
	}

	/// <summary>A ball dropped just under the hoop's centre, off by the given distance.</summary>
	protected BLBallHandle Drop(BLBallType type, float offset)
	{
		// The ball is a clone of the main ball prefab. Parenting it under AllBall lets
		// RunWithGround see it.
		Transform ball = (Transform)UnityEngine.Object.Instantiate(player.ball);
		ball.parent = Find("/AllBall").transform;
		ball.position = Find("/LanBan/Mobile/LanQuan").transform.position + new Vector3(offset, -0.05f, 0);
		ball.rigidbody.velocity = new Vector3(0, -1, 0);
		// Drop skips the shot, so it raises the static ball count itself.
		BLBallHandle.totalBallNum++;
		BLBallHandle handle = ball.GetComponent<BLBallHandle>();
		handle.ballType = type;
		// Three frames let the judgment react before the caller inspects the result.
		EngineHost.Run(3);
		return handle;
	}

	protected void Tap()
	{
		// Only an Ended touch is sent, with no Began.
		EngineHost.Touch(TouchPhase.Ended, new Vector2(320, 480));
		EngineHost.Frame();
	}

	/// <summary>Runs frames, reporting each ball that has fallen to the ground as the physics would.</summary>
	protected void RunWithGround(int frames)
	{
		var ground = new Collision(Find("/Ground"));
		for (int i = 0; i < frames; i++)
		{
			foreach (Transform ball in Find("/AllBall").transform)
				if (ball.position.y < 0.1f) { ball.SendMessage("OnCollisionEnter", ground); ball.SendMessage("OnCollisionExit", ground); }
			EngineHost.Frame();
		}
	}
}
