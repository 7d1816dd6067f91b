/*
 * Checks life mode end to end. Each test begins from the base class's fresh run, opens the menu,
 * loads life mode and runs the "wait 4.2" command. It then taps world positions, runs frames, and
 * reads the scripts' static fields, preferences, texts and console output. Most taps hit fixed
 * points, such as (-4.2, -2.8), which works the bomb skill, and (4.3, 2.8), which pauses. Moving a
 * button in the scenes breaks every test that taps its old place.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LifeModeTests : GameTest
{
	public LifeModeTests()
	{
		Start(Scenes.LifeMode);
		Do("wait 4.2");
	}

	/// <summary>
	/// A name counts as shown when GameObject.Find returns an object for it.
	/// </summary>
	static bool Shown(string name) { return GameObject.Find(name) != null; }

	[Theory]
	[InlineData(1, 100)]
	[InlineData(2, 300)]
	[InlineData(3, 200)]
	public void TapsScoreByTypeMissesCostLivesAndTheRecordIsKept(int type, int points)
	{
		// Scoring is per sprite type and is read straight after the tap: type 1 gives 100, type 2
		// gives 300 and type 3 gives 200.
		Tap(Target<L_Enemy>(e => e.GetComponent<tk2dSprite>().spriteId == type, 20));
		Assert.Equal(points, L_Enemy.score);
		// After the tap no further target is hit, so the test waits for Life to drop to 2 on its
		// own.
		Assert.True(Until(() => L_GameControl.Life == 2, 10));
		Do("wait 0.1");
		Assert.False(GameObject.Find("Die3").renderer.enabled);
		Assert.Equal(L_Enemy.score, PlayerPrefs.GetInt("record"));
		// The tap that refreshes the Record text must show the saved record.
		Tap(3.3f, 2.8f);
		Do("wait 0.1");
		Assert.Equal("record:" + PlayerPrefs.GetInt("record"), Text("Record"));
	}

	[Fact]
	public void TypeZeroTargetTakesThreeHitsForEightHundredAndAtMostTwoLive()
	{
		// Spawns 40 copies below the screen in each of two rounds, before and after the same (3.3,
		// 2.8) tap and 4.2 second wait. In both rounds only two live type 0 targets may remain
		// after one frame.
		for (int round = 0; round < 2; round++)
		{
			var prefab = Find<L_GameControl>().EnemyPrefab;
			for (int i = 0; i < 40; i++) Object.Instantiate(prefab, new Vector3(0, -6, 0), Quaternion.identity);
			Runtime.Frame();
			Assert.Equal(2, All<L_Enemy>().Count(e => e.GetComponent<tk2dSprite>().spriteId == 0));
			if (round == 0) Do("tap 3.3 2.8", "wait 4.2");
		}

		var target = Target<L_Enemy>(e => e.GetComponent<tk2dSprite>().spriteId == 0);
		// With the other targets gone, the score change can come only from this one.
		foreach (var other in All<L_Enemy>().Where(e => e != target)) Object.Destroy(other.gameObject);
		Runtime.Frame();
		int before = L_Enemy.score, taps = 0;
		// Tapping stops once the target's component is disabled, with a cap of 6. The count must
		// come out at exactly 3, and the total gain at 800.
		for (; target.enabled && taps < 6; taps++)
		{
			Tap(target);
			Do("wait 0.3");
		}
		Assert.Equal(3, taps);
		Assert.Equal(before + 800, L_Enemy.score);
	}

	[Fact]
	public void BombCostsALifeAndAThousandAndTheScoreStopsAtZero()
	{
		L_GameControl.Life = 99;
		var bomb = Target<L_Bomb>(b => true);
		foreach (var target in All<L_Enemy>()) Object.Destroy(target.All);
		Runtime.Frame();
		// The bomb takes 1000 from 300; this would give -700, but the score must stop at 0.
		L_Enemy.score = 300;
		int lives = L_GameControl.Life;
		Tap(bomb);
		Assert.Equal(lives - 1, L_GameControl.Life);
		Assert.True(L_Bomb.isexplode);
		Assert.Equal(0, L_Enemy.score);
	}

	[Fact]
	public void ReviveSpendsACoinAndGivesThreeLivesBackOnAClearedBoard()
	{
		L_GameControl.Life = 0;
		Do("wait 0.1");
		Assert.True(Shown("Revive"));
		Tap(-1, -1);
		// One coin spent shows both in the static count and in the saved preference.
		Assert.Equal(2, L_Button.Coin_n);
		Assert.Equal(2, PlayerPrefs.GetInt("Coin_n"));
		Assert.Equal(3, L_GameControl.Life);
		Assert.True(Find<L_GameControl>().CD2.IsPlaying("CD2"));
		Assert.False(Shown("Revive"));
		Assert.Empty(All<L_Enemy>());
		Do("wait 2.1");
		Assert.False(L_GameControl.isdie);
	}

	[Fact]
	public void ReviveShortOfCoinsOpensTheCoinShopAndNoEndsTheGame()
	{
		// With no coins, the revive tap opens the coin shop. After (3.34, 2) closes it, the (1,
		// -1) tap ends the game.
		L_Button.Coin_n = 0;
		L_GameControl.Life = 0;
		Do("wait 0.1");
		Tap(-1, -1);
		Assert.True(Shown("CoinShop"));
		Do("wait 1");
		Tap(3.34f, 2);
		Do("wait 1");
		Assert.False(Shown("CoinShop"));
		Tap(1, -1);
		Do("wait 1");
		Assert.True(L_BackGround.isover);
		Assert.True(GameObject.Find("TotalScore").renderer.enabled);
	}

	[Fact]
	public void BombSkillClearsEveryTargetForItsPoints()
	{
		Do("wait 0.8");
		var targets = All<L_Enemy>();
		Assert.NotEmpty(targets);
		Tap(-4.2f, -2.8f);
		Assert.Equal(9, L_Button.Bomb_n);
		Assert.Equal(9, PlayerPrefs.GetInt("Bomb_n"));
		Assert.All(targets, t => Assert.False(t.enabled));
		// The bound uses 100, the lowest per-type score in the first test.
		Assert.True(L_Enemy.score >= 100 * targets.Length);
	}

	[Fact]
	public void KillallLastsUntilEveryTargetAndFireballIsGone()
	{
		var boss = Find<L_BossControl>();
		Object.Instantiate(boss.fireball, new Vector3(0, 0, -1), Quaternion.identity);
		// The bomb skill clears targets at once while the fireball count stays at 1. killall must
		// stay on until that count reaches 0.
		Tap(-4.2f, -2.8f);
		Assert.Equal(0, L_Button.Enemy_n);
		Assert.Equal(1, L_Button.Fire_n);
		Do("wait 0.1");
		Assert.True(L_Button.killall);
		Do("wait 0.3");
		Assert.Equal(0, L_Button.Fire_n);
		Assert.False(L_Button.killall);
	}

	[Fact]
	public void BombShopSellsPacksForCoinsAndSendsToTheCoinShopWhenShort()
	{
		// With no bombs, the skill opens the bomb shop and stops time. Tapping (-2, 0) buys a
		// pack, and tapping (2, 0) with too few coins leads to the coin shop with the bomb count
		// unchanged.
		L_Button.Bomb_n = 0;
		Tap(-4.2f, -2.8f);
		Assert.True(Shown("BombShop"));
		Assert.Equal(0, Time.timeScale);
		Do("wait 1");
		Tap(-2, 0);
		Assert.Equal(2, PlayerPrefs.GetInt("Coin_n"));
		Assert.Equal(3, PlayerPrefs.GetInt("Bomb_n"));
		Tap(2, 0);
		Assert.True(Shown("CoinShop"));
		Assert.Equal(3, L_Button.Bomb_n);
		Do("wait 1");
		Tap(3.34f, 2);
		// Closing the bomb shop must restore the time scale and clear the pause flag.
		Tap(2.5f, 1.6f);
		Assert.False(Shown("BombShop"));
		Assert.Equal(1, Time.timeScale);
		Assert.False(L_Button.isPause);
	}

	[Fact]
	public void CoinPacksAddCoinsOnlyWhenPaidAndTheFirstPackOnlyOnce()
	{
		L_Button.Coin_n = 0;
		Find<L_Button>().PayScene1.SetActive(true);
		Do("wait 1");
		Tap(0.04f, 0.4f);
		Assert.Equal(0, L_Button.Coin_n);
		Assert.Contains("[billing] order PAYCODE_03: not paid", Output);
		AndroidSide.MMBilling.answerPaid = true;
		// Once paid, the four packs together must come to 70 coins. Buying the first pack again,
		// by tap or by a direct PaySuccess, adds nothing.
		foreach (var x in new[] { -1.56f, 0.04f, 1.64f, 3.24f }) Tap(x, 0.4f);
		Assert.Equal(70, L_Button.Coin_n);
		Assert.Equal(70, PlayerPrefs.GetInt("Coin_n"));
		Tap(-1.56f, 0.4f);
		Assert.Equal(70, L_Button.Coin_n);
		Find<EasySDK>().PaySuccess("PAYCODE_01");
		Assert.Equal(70, L_Button.Coin_n);
	}

	[Fact]
	public void PauseLocksTheButtonsAndTheScoreBoardSharesTheScore()
	{
		Tap(4.3f, 2.8f);
		Do("wait 0.2");
		Assert.Equal(0, Time.timeScale);
		// While paused, the four buttons' colliders are off, so taps on them do nothing.
		Assert.All(new[] { "Pause", "Restart", "Music", "BombSkill" }, name => Assert.False(GameObject.Find(name).collider.enabled));
		Tap(0, 0.5f);
		Assert.Equal(1, Time.timeScale);
		L_Enemy.score = 4321;
		L_GameControl.Life = 0;
		Do("wait 0.1");
		Tap(1, -1);
		Do("wait 1");
		// The total is padded to six digits: 4321 shows as 004321.
		Assert.Equal("004321", Text("TotalScore"));
		Tap(0, -2.7f);
		Assert.Contains("别问我复活了几次,反正就是打到了4321分，求超越!", Output);
		Tap(-1.3f, -1.9f);
		Assert.Equal(Scenes.LifeMode, Runtime.loadedLevel);
		Do("wait 0.1");
		Tap(4.3f, 2.8f);
		Tap(0, -0.5f);
		Assert.Equal(Scenes.Menu, Runtime.loadedLevel);
	}

	/// <summary>Holds the pointer on the boss until the condition holds.</summary>
	static bool Fight(System.Func<bool> until, float seconds, System.Action everyFrame = null)
	{
		// The boss is looked up once, and HoldOn re-aims the pointer at its current position every
		// frame.
		var boss = Find<L_BossControl>();
		return HoldOn(() => boss, until, seconds, everyFrame);
	}

	[Fact]
	public void BossAppearsAtFifteenThousandChangesStyleAndPaysFiveThousandWhenBeaten()
	{
		var boss = Find<L_BossControl>();
		// A high life count lets fights of up to 90 seconds run without the game ending.
		L_GameControl.Life = 999;
		Do("wait 1.5");
		L_Enemy.score = 15000;
		Do("wait 3");
		Assert.True(L_BossControl.bosstime);
		Assert.Equal(1, L_BossControl.stage);
		var before = boss.transform.position;
		Fight(() => boss.transform.position.x != before.x, 1);
		Assert.True(Fight(() => L_BossControl.bossstyle == 1, 60));
		Do("wait 1");
		Assert.NotEqual(Color.white, GameObject.Find("BackGround").renderer.color);
		int score = 0;
		// everyFrame records the score before each frame runs. The stored value is therefore the
		// score just before the frame that shows +5000, and the gain is measured from it.
		Assert.True(Fight(() => boss.Baddscore.text == "+5000", 90, () => score = L_Enemy.score));
		Assert.True(L_Enemy.score - score >= 5000);
		Do("wait 3");
		Assert.False(L_BossControl.bosstime);
	}

	[Fact]
	public void LaterBossesComeAtTheirThresholdsAndPayByStage()
	{
		var boss = Find<L_BossControl>();
		L_GameControl.Life = 999;
		Do("wait 1.5");
		// Each threshold is tried one point short first. For example, 40799 must not start a boss,
		// while 40800 must, and beating that boss shows +8000.
		foreach (var (threshold, bonus) in new[] { (15000, "+5000"), (40800, "+8000"), (70900, "+10000"), (106900, "+50000") })
		{
			L_Enemy.score = threshold - 1;
			Do("wait 3");
			Assert.False(L_BossControl.bosstime);
			L_Enemy.score = threshold;
			Do("wait 3");
			Assert.True(L_BossControl.bosstime);
			Assert.True(Fight(() => !L_BossControl.bosstime, 300));
			Assert.Equal(bonus, boss.Baddscore.text);
		}
		Assert.Equal(4, L_BossControl.stage);
	}

	[Theory]
	[InlineData(1, 1, 1)]
	[InlineData(2, 2, 3)]
	[InlineData(3, 3, 2)]
	[InlineData(3, 4, 3)]
	[InlineData(1, 1, 0)]
	public void FireballsTakeTapsByStyleAndStageOrCrackTheScreen(int style, int stage, int taps)
	{
		// Style and stage are set before the fireball spawns at the flame, so its tap count
		// follows them. For example, style 2 at stage 2 takes 3 taps.
		L_BossControl.bossstyle = style;
		L_BossControl.stage = stage;
		var boss = Find<L_BossControl>();
		var ball = ((GameObject)Object.Instantiate(boss.fireball, boss.flame.transform.position, Quaternion.identity)).GetComponent<FireBall>();
		Do("wait 0.6");
		// Every tap but the last must leave the collider on.
		for (int i = 1; i < taps; i++)
		{
			Tap(ball);
			Do("wait 0.2");
			Assert.True(ball.collider.enabled);
		}
		if (taps > 0) Tap(ball);
		Do(taps > 0 ? "wait 0.4" : "wait 2.5");
		// A destroyed object counts as false under Unity's bool conversion. The row with 0 taps
		// lets the ball run out instead, which must cost a life.
		Assert.False(ball);
		Assert.Equal(taps > 0 ? 3 : 2, L_GameControl.Life);
	}
}
