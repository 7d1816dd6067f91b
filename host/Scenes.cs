// The scenes as their scene files would hold them, built in code as plain data: names, positions,
// sizes, clip lengths and the scripts' fields. Missing art is a blank placeholder (a sprite id).
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// These are level numbers as Runtime.Load and Application.LoadLevel take them. Build does
	/// nothing for any other number, which leaves an empty scene.
	/// </summary>
	public const int Menu = 0, TimeMode = 1, LifeMode = 2, Demo = 3;

	/// <summary>
	/// Runtime.Load calls this while it holds back Awake and OnEnable, so every field set after
	/// AddComponent below is in place before the scripts wake, whatever the order of building.
	/// </summary>
	public static void Build(int level)
	{
		switch (level)
		{
		case Menu: BuildMenu(); break;
		case TimeMode: BuildTimeMode(); break;
		case LifeMode: BuildLifeMode(); break;
		// The demo scene holds only a camera, the SDK object and an object carrying the Demo
		// script.
		case Demo: MakeCamera(); SDK(); Obj("Demo", 0, 0).AddComponent<Demo>(); break;
		}
	}

	static void BuildMenu()
	{
		var cam = MakeCamera();
		Sounds(cam, 1);
		cam.AddComponent<BackMusic>();
		var menu = Obj("Menu", 0, 0);
		Sounds(menu, 2);
		var s = menu.AddComponent<Start_Button>();
		s.Scamera = cam;
		// The start button sends its down, up and click messages to the menu object, where
		// Start_Button runs. It is the only button given a sprite id other than 0, and the only
		// one given an up message name.
		s.ButStart = Btn("Start", 0, -1, menu, "StaDown", "StaUp", "StaOnClick", menu, 7).GetComponent<tk2dSprite>();
		s.Music = Btn("Music", -4, 2.6f, menu, "MusicDown", null, "MusicOnClick", menu).GetComponent<tk2dSprite>();
		s.Umeng = Btn("Feedback", 4, 2.6f, menu, "UmengDown", null, "UmengOnClick", menu);
		s.ButTimeType = Btn("TimeMode", 6.05f, 0, menu, "TimDown", null, "TimOnClick", menu);
		s.ButLifeType = Btn("LifeMode", 9.25f, 0, menu, "LifDown", null, "LifOnClick", menu);
		s.ButBack = Btn("Back", 3.65f, -2.6f, menu, "BacDown", null, "BacOnClick", menu);
		SDK();
	}

	static void SDK()
	{
		var sdk = Obj("EasySDK", 0, 0);
		var e = sdk.AddComponent<EasySDK>();
		// The SDK's pay object is its own object, which also carries MMPay.
		e.MMPayObject = sdk;
		e.shareimg = new Texture2D(64, 64);
		sdk.AddComponent<MMPay>();
	}

	static void BuildTimeMode()
	{
		var cam = MakeCamera();
		// Depth runs from the background at z 5 forward to panels between −2 and −5. Where
		// colliders overlap under the pointer, the runtime picks the lowest z, so the nearer item
		// takes the tap.
		var bg = Sprite("BackGround", 0, 0, 5).gameObject;
		Sounds(bg, 1);
		var back = bg.AddComponent<BackGround>();
		// The countdown is an animator child of the background with one clip, CountDown, 4 seconds
		// long, and two audio sources of its own.
		back.CountDown = Anim("CountDown", 0, 0, -1, bg, ("CountDown", 4f));
		Sounds(back.CountDown.gameObject, 2);
		back.specialtime = Sprite("SpecialTime", 0, 2.3f, -0.5f).gameObject;
		back.whitebackground = Sprite("WhiteBackground", 0, 0, -1.8f).gameObject;
		back.redbackground = Sprite("RedBackground", 0, 0, 4).gameObject;
		back.bluebackground = Sprite("BlueBackground", 0, 0, 4).gameObject;
		back.ScoreBoard = Sprite("ScoreBoard", 0, 0, -2).gameObject;
		back.TimeOver = Sprite("TimeOver", 0, 2.2f, -2.1f).gameObject;
		back.TotalScore = Text("TotalScore", 0, 0.9f, -2.1f, "000000");
		back.Right = new GameObject[5];
		// Five marks in a column 0.35 apart: Right0 at y 0.4 down to Right4 at 0.4 − 4 × 0.35 =
		// −1.0.
		for (int i = 0; i < 5; i++) back.Right[i] = Sprite("Right" + i, 1.8f, 0.4f - i * 0.35f, -2.1f).gameObject;

		var ui = Obj("Button", 0, 0);
		Sounds(ui, 1);
		var b = ui.AddComponent<Button>();
		b.Tcamera = cam;
		// The top-bar buttons have no parent, send to the Button object and keep the default z of
		// −1.
		b.Pause = Btn("Pause", 4.3f, 2.8f, ui, "PauseBigger", null, "PauseOnclick");
		b.Restart = Btn("Restart", 3.3f, 2.8f, ui, "RestartBigger", null, "ButtonRestart");
		b.Music = Btn("Music", 2.3f, 2.8f, ui, "MusicDown", null, "MusicOnClick").GetComponent<tk2dSprite>();
		b.White = Sprite("White", 0, 0, -2.5f).gameObject;
		// The pause menu's buttons sit at z −3, in front of the White cover at −2.5.
		b.Play = Btn("Resume", 0, 0.5f, ui, "PlayBigger", null, "PlayOnclick", z: -3);
		b.Pback = Btn("PauseBack", 0, -0.5f, ui, "BackDown", null, "BackOnClick", z: -3);
		// One object fills two fields: the board's restart is both BackGround.Buttonrestart and
		// Button.restart1, and likewise for the board's back button below.
		back.Buttonrestart = b.restart1 = Btn("BoardRestart", -1.3f, -1.9f, ui, "rstartBigger", null, "ButtonRestart", z: -3);
		back.Buttonback = b.Back = Btn("BoardBack", 1.3f, -1.9f, ui, "BackDown", null, "BackOnClick", z: -3);
		// The share button is given only a click message.
		back.Share = Btn("Share", 0, -2.7f, ui, null, null, "Button_Share", z: -3);

		var gc = Obj("GameControl", 0, 0).AddComponent<GameControl>();
		gc.TimerecordText = Text("Record", -3.6f, 2.8f, -1, "record:0");
		gc.ScoreText = Text("Score", -1.2f, 2.8f, -1, "000000");
		gc.TimeText = Text("Time", 0.8f, 2.8f, -1, "60");
		gc.NumCombos = Text("NumCombos", 1.072622f, 2.933534f, -2.2f, "00");
		gc.PicCombos = Sprite("PicCombos", 1.531855f, 3.053501f, -2.1f).gameObject;
		// Each prefab is built, then taken out of the scene by Runtime.MakePrefab, so its scripts
		// receive no messages until it is cloned.
		gc.EnemyPrefab = Target(false);
		gc.SenemyPrefab = Special();
		gc.BombPrefab = BombPrefab(false);

		var gun = Sprite("Gun", 0, -2.9f, -1).gameObject;
		Sounds(gun, 1);
		// Gun and Bullet share the gun sprite and its one audio source.
		gun.AddComponent<Gun>();
		var bullet = gun.AddComponent<Bullet>();
		bullet.fireAudio = new AudioClip { name = "fire" };
		bullet.BulletPrefab = BulletPrefab();
	}

	/// <summary>
	/// Built like the time mode with the L_ scripts, plus a bomb button, a revive panel, two shops,
	/// three life icons and a boss.
	/// </summary>
	static void BuildLifeMode()
	{
		var cam = MakeCamera();
		var bg = Sprite("BackGround", 0, 0, 5).gameObject;
		Sounds(bg, 2);
		var back = bg.AddComponent<L_BackGround>();
		back.CountDown = Anim("CountDown", 0, 0, -1, bg, ("CountDown", 4f));
		Sounds(back.CountDown.gameObject, 2);
		back.whitebackground = Sprite("WhiteBackground", 0, 0, -1.8f).gameObject;
		back.ScoreBoard = Sprite("ScoreBoard", 0, 0, -2).gameObject;
		back.LifeOver = Sprite("LifeOver", 0, 2.2f, -2.1f).gameObject;
		back.ShowScore = Sprite("ShowScore", 0, 1.3f, -2.1f).gameObject;
		back.TotalScore = Text("TotalScore", 0, 0.7f, -2.1f, "000000");

		var ui = Obj("Button", 0, 0);
		Sounds(ui, 1);
		var b = ui.AddComponent<L_Button>();
		b.Lcamera = cam;
		b.Pause = Btn("Pause", 4.3f, 2.8f, ui, "PauseBigger", null, "PauseOnclick");
		b.Restart = Btn("Restart", 3.3f, 2.8f, ui, "RestartBigger", null, "ButtonRestart");
		b.Music = Btn("Music", 2.3f, 2.8f, ui, "MusicDown", null, "MusicOnClick").GetComponent<tk2dSprite>();
		b.BombSkill = Btn("BombSkill", -4.2f, -2.8f, ui, "Bt_music", null, "Skill_Bomb");
		b.White = Sprite("White", 0, 0, -2.5f).gameObject;
		b.Play = Btn("Resume", 0, 0.5f, ui, "PlayBigger", null, "PlayOnclick", z: -3);
		b.L_Pback = Btn("PauseBack", 0, -0.5f, ui, "BackDown", null, "BackOnClick", z: -3);
		back.Buttonrestart = b.restart1 = Btn("BoardRestart", -1.3f, -1.9f, ui, "rstartBigger", null, "ButtonRestart", z: -3);
		back.Buttonback = b.Back = Btn("BoardBack", 1.3f, -1.9f, ui, "BackDown", null, "BackOnClick", z: -3);
		back.Share = Btn("Share", 0, -2.7f, ui, null, null, "Button_Share", z: -3);
		b.wait = Sprite("Wait", 0, 0, -4).gameObject;

		// The revive buttons are children of the revive panel, so their positions are relative to
		// it: ReviveYes lands at world (−1, −1, −4.1), 0.1 in front of the panel at z −4.
		var revive = Sprite("Revive", 0, 0, -4).gameObject;
		b.fuhuoYes = Btn("ReviveYes", -1, -1, ui, "fuhuoYDown", null, "fuhuoYOnClick", revive, z: -0.1f);
		b.fuhuoNo = Btn("ReviveNo", 1, -1, ui, "fuhuoNDown", null, "fuhuoNOnClick", revive, z: -0.1f);

		// The shop's buttons and texts are built as children before the shop is hidden.
		// SetActive(false) then hides the whole subtree, and the runtime gives its scripts no
		// Awake until the shop is shown.
		var bombShop = Sprite("BombShop", 0, 0, -4.5f).gameObject;
		bombShop.AddComponent<PayScene2>();
		var buy3 = Btn("Buy3", -2, 0, ui, "Bt_music", null, "Buy3", bombShop, z: -0.1f);
		var buy12 = Btn("Buy12", 0, 0, ui, "Bt_music", null, "Buy12", bombShop, z: -0.1f);
		var buy50 = Btn("Buy50", 2, 0, ui, "Bt_music", null, "Buy50", bombShop, z: -0.1f);
		var close2 = Btn("BombShopClose", 2.5f, 1.6f, ui, "Bt_music", null, "Pay2_close", bombShop, z: -0.1f);
		b.Pay2_coinN = Text("BombShopCoins", -1, 1.3f, -0.1f, "0", bombShop);
		b.Pay2_bombN = Text("BombShopBombs", 1, 1.3f, -0.1f, "0", bombShop);
		bombShop.SetActive(false);
		b.PayScene2 = bombShop;

		// At y 10 the coin shop lies outside the ±3.2 units that a 640-pixel screen spans at 100
		// pixels per unit.
		var coinShop = Sprite("CoinShop", 0.84f, 10, -5).gameObject;
		var p = coinShop.AddComponent<PayScene1>();
		// The coin shop's script is handed the revive buttons and the bomb shop's buttons, which
		// belong to other panels.
		p.fuhuoY = b.fuhuoYes;
		p.fuhuoN = b.fuhuoNo;
		p.Pay2_1 = buy3;
		p.Pay2_2 = buy12;
		p.Pay2_3 = buy50;
		p.Pay2_4 = close2;
		// The four pack buttons and the close button are kept in no field; they only send their
		// messages to the Button object.
		Btn("Pack1", -2.4f, 0, ui, "Bt_music", null, "Pay1jiao", coinShop, z: -0.1f);
		Btn("Pack2", -0.8f, 0, ui, "Bt_music", null, "Pay1yuan", coinShop, z: -0.1f);
		Btn("Pack3", 0.8f, 0, ui, "Bt_music", null, "Pay3yuan", coinShop, z: -0.1f);
		Btn("Pack4", 2.4f, 0, ui, "Bt_music", null, "Pay10yuan", coinShop, z: -0.1f);
		Btn("CoinShopClose", 2.5f, 1.6f, ui, "Bt_music", null, "Pay1_close", coinShop, z: -0.1f);
		b.Pay1_coinN = Text("CoinShopCoins", 0, 1.3f, -0.1f, "0", coinShop);
		coinShop.SetActive(false);
		b.PayScene1 = coinShop;

		var gcObject = Obj("GameControl", 0, 0);
		// The object gets three audio sources. AudioSource.Play reports a sound as the object name
		// and the source's index, so these show as GameControl#0 to #2.
		Sounds(gcObject, 3);
		var gc = gcObject.AddComponent<L_GameControl>();
		gc.fuhuo = revive;
		// The second countdown has no parent, so it is a root object of its own.
		gc.CD2 = Anim("CD2", 0, 0, -3, null, ("CD2", 3f));
		gc.recordtext = Text("Record", -3.6f, 2.8f, -1, "record:0");
		gc.Die1 = Sprite("Die1", -4.3f, 2.3f, -1).gameObject;
		gc.Die2 = Sprite("Die2", -3.8f, 2.3f, -1).gameObject;
		gc.Die3 = Sprite("Die3", -3.3f, 2.3f, -1).gameObject;
		gc.ScoreText = Text("Score", -1.2f, 2.8f, -1, "000000");
		gc.EnemyPrefab = Target(true);
		gc.BombPrefab = BombPrefab(true);

		var gun = Sprite("Gun", 0, -2.9f, -1).gameObject;
		Sounds(gun, 1);
		gun.AddComponent<L_Gun>();
		var bullet = gun.AddComponent<L_Bullet>();
		bullet.fireAudio = new AudioClip { name = "fire" };
		bullet.BulletPrefab = BulletPrefab();

		// The boss is an empty object at z 0.5 holding a 1.6-unit box collider, six audio sources
		// and L_BossControl. Its sprite, magic effect and three flame points are children.
		var boss = Obj("Boss", 0, 0, 0.5f);
		Box(boss, 1.6f, 1.6f);
		Sounds(boss, 6);
		var bc = boss.AddComponent<L_BossControl>();
		bc.boss = Anim("BossSprite", 0, 0, 0, boss, ("Boss_Normal", float.PositiveInfinity), ("Boss_Fire", 0.3f));
		bc.magic = Anim("Magic", 0, 0, -0.1f, boss, ("Appear", 0.5f), ("Move", 1f));
		bc.flame = Obj("flame", 0, -0.6f, -0.3f, boss);
		bc.flame1 = Obj("flame1", -0.6f, -0.4f, -0.3f, boss);
		bc.flame2 = Obj("flame2", 0.6f, -0.4f, -0.3f, boss);
		bc.Baddscore = Text("Baddscore", 0, 0, -0.6f, "");
		bc.fireball = FireBallPrefab();
		// These are three objects with only a position; nothing built here keeps a reference to
		// them.
		Obj("Flame1P", 0, 1);
		Obj("Flame2P", 1.5f, 0.5f);
		Obj("Flame3P", -1, 1);
	}

	/// <summary>A thrown object's prefab: a container holding its body, which falls and takes taps.</summary>
	static GameObject Thrown(string name, string bodyName, int sounds, out GameObject body)
	{
		// The container sits at the origin with no collider. The body child holds the 0.9-unit
		// collider, the rigidbody that the runtime pulls down each frame, and the audio sources.
		var all = Obj(name, 0, 0);
		body = Sprite(bodyName, 0, 0, 0, all).gameObject;
		Box(body, 0.9f, 0.9f);
		body.AddComponent<Rigidbody>();
		Sounds(body, sounds);
		return all;
	}

	static GameObject Target(bool life)
	{
		var all = Thrown("Enemy", "Target", 5, out var body);
		var smoke = Anim("Smoke", 0, 0, -0.2f, all, ("Smoke", 0.5f));
		var score = Text("AddScore", 0, 0, -0.1f, "", all);
		if (life)
		{
			var e = body.AddComponent<L_Enemy>();
			// The life-mode script gets the container as All; the time-mode one below gets the
			// same container as EnemyPrefab.
			e.All = all; e.Smoke = smoke; e.addscore = score;
		}
		else
		{
			var e = body.AddComponent<Enemy>();
			e.EnemyPrefab = all; e.Smoke = smoke; e.addscore = score;
		}
		// MakePrefab runs after all children exist, since it walks only the children present at
		// that moment. A clone's script fields that point at the container or its parts are moved
		// onto the clone's own copies.
		Runtime.MakePrefab(all);
		return all;
	}

	static GameObject BombPrefab(bool life)
	{
		var all = Thrown("Bomb", "BombBody", 2, out var body);
		// The spark is an animator with no clips, a child of the body rather than of the
		// container.
		var spark = Anim("BombSpark", 0, 0.5f, -0.1f, body);
		var text = Text("ReduceScore", 0, 0, -0.1f, "-1000", all);
		if (life)
		{
			var b = body.AddComponent<L_Bomb>();
			b.All = all; b.BombSpark = spark; b.ReduceScore = text;
		}
		else
		{
			var b = body.AddComponent<Bomb>();
			b.All = all; b.BombSpark = spark; b.ReduceScore = text;
		}
		Runtime.MakePrefab(all);
		return all;
	}

	static GameObject Special()
	{
		// Unlike the targets, the special enemy is one object: collider, rigidbody and two sources
		// sit on the sprite itself, with its text sprite as a child.
		var o = Sprite("Special", 0, 0, 0).gameObject;
		Box(o, 0.9f, 0.9f);
		o.AddComponent<Rigidbody>();
		Sounds(o, 2);
		o.AddComponent<SpecialEnemy>().Text = Sprite("SpecialText", 0, 1, -0.1f, o);
		Runtime.MakePrefab(o);
		return o;
	}

	static GameObject FireBallPrefab()
	{
		// The fireball has a collider but no rigidbody, so the runtime's gravity does not move it.
		var o = Sprite("FireBall", 0, 0, 0).gameObject;
		Box(o, 0.6f, 0.6f);
		Sounds(o, 5);
		var f = o.AddComponent<FireBall>();
		f.explode = Sprite("Explode", 0, 0, -0.1f, o).gameObject;
		f.screenbroken = Sprite("ScreenBroken", 0, 0, -0.2f, o).gameObject;
		Runtime.MakePrefab(o);
		return o;
	}

	/// <summary>
	/// Returns the transform, the type that Bullet and L_Bullet keep.
	/// </summary>
	static Transform BulletPrefab()
	{
		var o = Sprite("Bullet", 0, 0, -3).gameObject;
		Runtime.MakePrefab(o);
		return o.transform;
	}

	static GameObject MakeCamera()
	{
		// The camera sits at z −10. The host's Point and Show use Camera.main, which finds this
		// camera as the first enabled one.
		var o = Obj("tk2dCamera", 0, 0, -10);
		o.AddComponent<Camera>();
		o.AddComponent<AudioListener>();
		Sounds(o, 1);
		return o;
	}

	/// <summary>
	/// The parent is set before localPosition, so x, y and z are relative to the parent. Every new
	/// object joins Runtime.objects when it is constructed.
	/// </summary>
	static GameObject Obj(string name, float x, float y, float z = 0, GameObject parent = null)
	{
		var o = new GameObject(name);
		if (parent != null) o.transform.parent = parent.transform;
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}

	static tk2dSprite Sprite(string name, float x, float y, float z = 0, GameObject parent = null, int id = 0)
	{
		var o = Obj(name, x, y, z, parent);
		// The renderer is what the host's show command checks before listing an object.
		o.AddComponent<Renderer>();
		var s = o.AddComponent<tk2dSprite>();
		s.spriteId = id;
		return s;
	}

	static tk2dTextMesh Text(string name, float x, float y, float z, string text, GameObject parent = null)
	{
		var o = Obj(name, x, y, z, parent);
		o.AddComponent<Renderer>();
		var t = o.AddComponent<tk2dTextMesh>();
		t.text = text;
		return t;
	}

	static tk2dSpriteAnimator Anim(string name, float x, float y, float z, GameObject parent, params (string, float)[] clips)
	{
		var a = Sprite(name, x, y, z, parent).gameObject.AddComponent<tk2dSpriteAnimator>();
		// Each clip name maps to its length in seconds; a repeated name keeps the last length.
		foreach (var (clip, length) in clips) a.clips[clip] = length;
		return a;
	}

	/// <summary>A button: a sprite with a collider and the kit's button, sending its messages to target.</summary>
	static GameObject Btn(string name, float x, float y, GameObject target, string down, string up, string click, GameObject parent = null, int id = 0, float z = -1)
	{
		var o = Sprite(name, x, y, z, parent, id).gameObject;
		Box(o, 1, 0.6f);
		var b = o.AddComponent<tk2dButton>();
		b.target = target; b.down = down; b.up = up; b.click = click;
		return o;
	}

	/// <summary>
	/// The box's depth of 1 plays no part in picking under the pointer, which tests only x and y.
	/// </summary>
	static void Box(GameObject o, float width, float height) { o.AddComponent<BoxCollider>().size = new Vector3(width, height, 1); }

	static void Sounds(GameObject o, int count)
	{
		// Count sets how many sources there are; sounds are told apart by their index in order of
		// adding.
		for (int i = 0; i < count; i++) o.AddComponent<AudioSource>();
	}
}
