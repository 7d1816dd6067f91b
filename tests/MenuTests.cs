/*
 * Drives the menu and both game-mode scenes with taps, waits, key presses and reloads, then checks
 * stored preferences, sprite frames, audio components and the calls the runtime recorded. The
 * sound test keeps one order: turn sound off, relaunch so only the stored preference remains, then
 * turn it back on from the life-mode scene. Other tests cover the sliding menu, scene loading from
 * the mode buttons, the feedback screen, escape handling and how often the SDK object reports.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MusicButtonSwitchesSoundOffForGoodAndTheGameModesSwitchItBack()
	{
		Start(Scenes.Menu);
		Do("wait 1");
		// The camera's clip 0 has started, which shows that sound is on before anything is tapped.
		Assert.Contains("tk2dCamera#0", Runtime.played);
		Tap(-4, 2.6f);
		Do("wait 0.1");
		var camera = GameObject.Find("tk2dCamera");
		// The music button stores -1 for off; the life-mode button later stores 1 for on.
		Assert.Equal(-1, PlayerPrefs.GetInt("sound"));
		Assert.Equal(1, GameObject.Find("Music").GetComponent<tk2dSprite>().spriteId);
		Assert.False(camera.GetComponent<AudioListener>().enabled);
		Assert.True(camera.GetComponent<AudioSource>().mute);

		// Relaunch keeps PlayerPrefs, so the -1 must reach Button.soundState and the camera clip
		// must stay silent.
		Relaunch();
		Start(Scenes.Menu);
		Do("wait 1");
		Assert.Equal(-1, Button.soundState);
		Assert.DoesNotContain("tk2dCamera#0", Runtime.played);

		Application.LoadLevel(Scenes.LifeMode);
		Do("wait 0.1");
		Tap(2.3f, 2.8f);
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.Equal(0, GameObject.Find("Music").GetComponent<tk2dSprite>().spriteId);
		Assert.False(GameObject.Find("tk2dCamera").GetComponent<AudioSource>().mute);
	}

	[Fact]
	public void StartSlidesTheMenuToTheModesAndBackSlidesItBack()
	{
		Start(Scenes.Menu);
		var menu = GameObject.Find("Menu").transform;
		var start = GameObject.Find("Start").GetComponent<tk2dSprite>();
		// While the pointer is held over Start, sprite 8 is shown; releasing it brings back 7 and
		// begins the slide.
		Do("move 0 -1", "down");
		Assert.Equal(8, start.spriteId);
		Do("up", "wait 0.6");
		Assert.Equal(7, start.spriteId);
		// After 0.6 s the menu sits 7.65 units to the left, checked to three decimals; Back at
		// (-4, -2.6) returns it to 0.
		Assert.Equal(-7.65f, menu.position.x, 3);
		Tap(-4, -2.6f);
		Do("wait 0.6");
		Assert.Equal(0, menu.position.x, 3);
	}

	[Theory]
	[InlineData(-1.6f, Scenes.TimeMode, typeof(GameControl))]
	[InlineData(1.6f, Scenes.LifeMode, typeof(L_GameControl))]
	public void ModeButtonsLoadTheirScenes(float x, int level, Type control)
	{
		Start(Scenes.Menu);
		// Start must slide the menu first, or the mode buttons at x = ±1.6 are not on screen.
		Tap(0, -1);
		Do("wait 0.6");
		Tap(x, 0);
		Assert.Equal(level, Runtime.loadedLevel);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType(control));
	}

	[Fact]
	public void FeedbackButtonOpensTheFeedbackScreen()
	{
		Start(Scenes.Menu);
		Tap(4, 2.6f);
		Assert.Contains("[feedback] the feedback screen opens", Output);
	}

	[Theory]
	[InlineData(Scenes.Menu)]
	[InlineData(Scenes.TimeMode)]
	[InlineData(Scenes.LifeMode)]
	public void EscapeQuitsAndReportsTheKill(int level)
	{
		Start(level);
		Do("wait 0.1", "key escape");
		Assert.True(Runtime.quit);
		// The kill report has to be the last agent call, after anything the scene reported
		// earlier.
		Assert.Equal("onKillProcess", AndroidSide.UMGameAgent.calls.Last());
	}

	[Fact]
	public void EasySdkReportsTheSessionOnceAcrossMenuReloads()
	{
		Start(Scenes.Menu);
		Do("wait 0.1", "pause", "resume");
		Application.LoadLevel(Scenes.TimeMode);
		Do("wait 0.1");
		Application.LoadLevel(Scenes.Menu);
		Do("wait 0.1");
		// After Menu is loaded a second time there is still exactly one EasySDK object.
		Assert.Single(Runtime.objects, o => o.GetComponent<EasySDK>() != null);
		// Two resumes without a channel, then init, the level start, the pause and a resume with a
		// channel; the scene reloads add no calls.
		Assert.Equal(new[] { "onResume YOUR_UMENG_APP_KEY ", "onResume YOUR_UMENG_APP_KEY ", "init", "startLevel Game", "onPause", "onResume YOUR_UMENG_APP_KEY baidu" }, AndroidSide.UMGameAgent.calls);
	}
}
