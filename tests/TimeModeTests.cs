/*
 * Plays the time-mode round, which begins with a countdown of about four seconds, so most tests
 * first wait 4.1 to 4.5 s. The tests tap targets and buttons or write game statics such as
 * Enemy.score, Enemy.Combos, BackGround.MissZombie and TouchBomb to force a case. They then check
 * points, combos, special effects, bomb shakes, pausing, bullets and the game-over score board
 * with exact numbers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TimeModeTests : GameTest
{
	public TimeModeTests()
	{
		// xUnit creates a new instance for each test, so every test begins with a freshly started
		// TimeMode scene.
		Start(Scenes.TimeMode);
	}

	[Fact]
	public void CountdownTicksThenTheClockRunsSixtySecondsToGameOver()
	{
		var control = Find<GameControl>();
		Do("wait 0.1");
		Assert.True(Find<BackGround>().CountDown.IsPlaying("CountDown"));
		// At 3.9 s control is still off and by 4.1 s it is on, so the countdown ends between the
		// two.
		Do("wait 3.8");
		Assert.False(control.enabled);
		Do("wait 0.2");
		Assert.True(control.enabled);
		Assert.Equal("000000", Text("Score"));
		// The 60 s clock starts at about 4 s: the round is still running at 62.6 s and over at
		// 63.6 s, with the timer reading "00".
		Do("wait 58.5");
		Assert.False(BackGround.isover);
		Do("wait 1");
		Assert.True(BackGround.isover);
		Assert.Equal("00", Text("Time"));
		// The countdown plays clip 0 three times and clip 1 once.
		Assert.Equal(3, Runtime.played.Count(s => s == "CountDown#0"));
		Assert.Contains("CountDown#1", Runtime.played);
	}

	[Theory]
	[InlineData(1, 100)]
	[InlineData(2, 200)]
	[InlineData(3, 300)]
	public void TapKillsATargetForItsTypeAndAMissResetsTheCombos(int type, int points)
	{
		Do("wait 4.1");
		// For sprite types 1 to 3, one tap kills and pays 100 per type, for example type 2 gives
		// 200, and starts a combo of 1.
		Tap(Target<Enemy>(e => e.GetComponent<tk2dSprite>().spriteId == type, 20));
		Assert.Equal(points, Enemy.score);
		Assert.Equal(1, Enemy.Combos);
		Assert.True(Find<GameControl>().PicCombos.activeSelf);
		// Clearing the flag means only a later escaped target can set it, and that miss drops
		// Combos to 0.
		BackGround.MissZombie = false;
		Assert.True(Until(() => BackGround.MissZombie, 10));
		Assert.Equal(0, Enemy.Combos);
	}

	[Fact]
	public void TypeZeroTargetTakesFiveHitsForFifteenHundred()
	{
		Do("wait 4.1");
		var target = Target<Enemy>(e => e.GetComponent<tk2dSprite>().spriteId == 0, 20);
		int taps = 0;
		// Taps until the target disables itself, with a cap of eight taps; a type-0 target needs
		// five taps and pays 1500 in all.
		for (; target.enabled && taps < 8; taps++)
		{
			Tap(target);
			Do("wait 0.3");
		}
		Assert.Equal(5, taps);
		Assert.Equal(1500, Enemy.score);
	}

	[Fact]
	public void TappedBombCostsAThousandClampedAtZeroAndShakesForHalfASecond()
	{
		Do("wait 4.1");
		var bomb = Target<Bomb>(b => true);
		// 700 minus the 1000 bomb cost is clamped to 0, and the combos of 5 are reset.
		Enemy.score = 700;
		Enemy.Combos = 5;
		Tap(bomb);
		Assert.True(Bomb.isboom);
		Assert.True(BackGround.TouchBomb);
		Assert.Equal(0, Enemy.Combos);
		Do("wait 0.1");
		Assert.Equal(0, Enemy.score);
		// The shake moves the background off its rest position (0, 0, 5); 0.7 s after the tap it
		// is back and isboom is false.
		Assert.NotEqual(new Vector3(0, 0, 5), GameObject.Find("BackGround").transform.position);
		Do("wait 0.6");
		Assert.False(Bomb.isboom);
		Assert.Equal(new Vector3(0, 0, 5), GameObject.Find("BackGround").transform.position);
	}

	/// <summary>Taps the next special target, given its colour: sprite 0 is blue, 1 red.</summary>
	static void TapSpecial(int sprite, float seconds)
	{
		var special = Target<SpecialEnemy>(s => true, seconds);
		// Setting the sprite before the tap forces the colour, whatever colour was spawned.
		special.GetComponent<tk2dSprite>().spriteId = sprite;
		Tap(special);
	}

	[Fact]
	public void BlueSpecialHalvesTheSpeedForThreeSecondsOfGameTime()
	{
		Do("wait 4.1");
		TapSpecial(0, 10);
		Assert.True(SpecialEnemy.blue);
		// Three seconds of game time at half speed last six real seconds, so time is still slowed
		// at 5.8 s and back to 1 at 6.2 s.
		Assert.Equal(0.5f, Time.timeScale);
		Do("wait 5.8");
		Assert.Equal(0.5f, Time.timeScale);
		Do("wait 0.4");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(SpecialEnemy.isspecialtime);
	}

	[Fact]
	public void RedSpecialBringsMoreTargetsUntilFiveSecondsOrGameOver()
	{
		Do("wait 4.1");
		TapSpecial(1, 10);
		Assert.True(SpecialEnemy.Addamount);
		var seen = new HashSet<Enemy>();
		// The condition always returns false, so Until runs for all four seconds and collects
		// every distinct Enemy it sees; at least 16 are expected.
		Until(() => { seen.UnionWith(All<Enemy>()); return false; }, 4);
		Assert.True(seen.Count >= 16, seen.Count + " targets");
		Do("wait 1.1");
		Assert.False(SpecialEnemy.Addamount);

		TapSpecial(1, 12);
		// Game over ends the red effect early, before its five seconds are up.
		GameEventManager.TriggerGameOver();
		Assert.False(SpecialEnemy.Addamount);
		Assert.False(SpecialEnemy.isspecialtime);
	}

	[Fact]
	public void ScoreBoardAddsTheNoBombBonusAndKeepsTheRecord()
	{
		// Waits until after game over with nothing tapped; the total of 5000 is saved as
		// timerecord and shown after the tap at (-1.3, -1.9).
		Do("wait 65");
		Assert.Equal("005000", Text("TotalScore"));
		Assert.True(Find<BackGround>().Right[4].renderer.enabled);
		Assert.False(Find<BackGround>().Right[3].renderer.enabled);
		Assert.Equal(5000, PlayerPrefs.GetInt("timerecord"));
		Tap(-1.3f, -1.9f);
		Do("wait 0.1");
		Assert.Equal("record:5000", Text("Record"));
	}

	[Theory]
	[InlineData(19, 1000)]
	[InlineData(20, 3000)]
	[InlineData(40, 8000)]
	[InlineData(60, 18000)]
	public void ComboThresholdsPayTheirBonuses(int combos, int total)
	{
		Do("wait 4.5");
		// Both flags are set so that the only extra pay is the combo bonus: 19 combos add nothing,
		// 20 add 2000, 40 add 7000 and 60 add 17000 to the 1000 base.
		BackGround.TouchBomb = BackGround.MissZombie = true;
		Enemy.score = 1000;
		Enemy.Combos = combos;
		// One frame passes so the game reads the written statics before game over is triggered.
		Runtime.Frame();
		GameEventManager.TriggerGameOver();
		Do("wait 1");
		Assert.Equal(total, BackGround.totalscore);
		Assert.Equal(total.ToString("D6"), Text("TotalScore"));
	}

	[Fact]
	public void PauseFreezesTimeAndLocksTheButtonsUntilResumeAndTheOtherButtonsLoadScenes()
	{
		Do("wait 4.5");
		Tap(4.3f, 2.8f);
		Do("wait 0.2");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Button.isPause);
		// While paused, the Pause, Restart and Music colliders are off, so only resume can be
		// tapped.
		Assert.All(new[] { "Pause", "Restart", "Music" }, name => Assert.False(GameObject.Find(name).collider.enabled));
		// With the blue effect active, resuming brings back 0.5 rather than 1.
		SpecialEnemy.blue = true;
		Tap(0, 0.5f);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.False(Button.isPause);
		Assert.True(GameObject.Find("Pause").collider.enabled);

		var round = Find<BackGround>();
		// Restart reloads TimeMode, which creates a new BackGround.
		Tap(3.3f, 2.8f);
		Assert.Equal(Scenes.TimeMode, Runtime.loadedLevel);
		Assert.NotSame(round, Find<BackGround>());
		Tap(4.3f, 2.8f);
		// Pausing and then choosing the menu button loads Menu and puts timeScale back to 1.
		Tap(0, -0.5f);
		Assert.Equal(Scenes.Menu, Runtime.loadedLevel);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void GunTurnsToThePointerAndFiresPooledBulletsOutsideTheCorner()
	{
		Do("wait 4.5", "move 2 0");
		// With the pointer at (2, 0), atan2(2.9, 2) is about 55.41°, so the gun's z angle should
		// be about 285.41°, checked to two decimals.
		Assert.Equal(Mathf.Atan2(2.9f, 2) * Mathf.Rad2Deg + 230, GameObject.Find("Gun").transform.localEulerAngles.z, 2);
		Do("hold 2 0 0.5");
		int flying = Runtime.objects.Count(o => o.name == "Bullet(Clone)" && o.activeSelf);
		// Holding for half a second leaves six or seven pooled bullets active.
		Assert.InRange(flying, 6, 7);
		// After the first bullets have gone, holding at (2, -3.5) fires nothing, so no bullet is
		// active.
		Do("wait 1", "hold 2 -3.5 0.5");
		Assert.Equal(0, Runtime.objects.Count(o => o.name == "Bullet(Clone)" && o.activeSelf));
	}

	[Fact]
	public void ScoreBoardShareButtonSharesTheTotal()
	{
		Do("wait 4.5");
		Enemy.score = 1200;
		GameEventManager.TriggerGameOver();
		Do("wait 1");
		Tap(0, -2.7f);
		Assert.Contains("分分钟就" + BackGround.totalscore + "分上下,感觉还是极好的!", Output);
	}
}
