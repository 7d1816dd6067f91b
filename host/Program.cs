// The Unity player's part: loads the scenes that Scenes builds, runs frames, takes typed commands,
// one a line on standard input, and prints the screen. Positions are in world units.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// Both settings come from the environment with defaults, and setting FilePath drops any
		// preferences already read, so it has to happen before the first scene's scripts read one.
		PlayerPrefs.FilePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";
		Application.dataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "src");
		// Load calls SceneBuilder, so the builder must be in place before the first Load.
		Runtime.SceneBuilder = Scenes.Build;
		Runtime.Load(args.Contains("demo") ? Scenes.Demo : Scenes.Menu);
		string line;
		while (!Runtime.quit && (line = Console.ReadLine()) != null) Command(line);
		// When input runs out, the game first gets one frame with Escape pressed, so the scene can
		// react as to a back key. If it still has not quit, Main quits and sends OnApplicationQuit
		// itself, because no further Frame call will.
		if (!Runtime.quit) Command("key escape");
		if (!Runtime.quit)
		{
			Application.Quit();
			Runtime.Broadcast("OnApplicationQuit", null);
		}
		return 0;
	}

	public static void Command(string line)
	{
		// Runs of spaces count as one separator, so "tap  1   2" parses like "tap 1 2", and a
		// blank line does nothing.
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		// Parsing uses the invariant culture, so decimals are written with a point whatever the
		// machine's locale.
		float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
		switch (w[0])
		{
		case "wait": Run(F(1)); break;
		case "move": Point(F(1), F(2)); Run(0); break;
		case "down": Runtime.pointerDown = true; Run(0); break;
		case "up": Runtime.pointerDown = false; Run(0); break;
		// Press and release fall in two separate frames: the first sees the button go down, the
		// second sees it come up.
		case "tap": Point(F(1), F(2)); Runtime.pointerDown = true; Run(0); Runtime.pointerDown = false; Run(0); break;
		case "hold": Point(F(1), F(2)); Runtime.pointerDown = true; Run(F(3)); Runtime.pointerDown = false; Run(0); break;
		case "key" when w.Length > 1 && w[1] == "escape": Runtime.escape = true; Run(0); break;
		case "pause": Runtime.Broadcast("OnApplicationPause", true); break;
		case "resume": Runtime.Broadcast("OnApplicationPause", false); break;
		case "config" when w.Length > 1: EasySDK.Instance.SSWSdkConfig(w[1]); break;
		case "show": Show(); break;
		default: Console.WriteLine("unknown command: " + line + " (wait S, move X Y, down, up, tap X Y, hold X Y S, key escape, pause, resume, config ORIENTATION, show)"); break;
		}
	}

	/// <summary>Runs S seconds of frames, one frame at least, and stops when the game quits.</summary>
	static void Run(float seconds)
	{
		// Frames run at sixty a second, rounded: "wait 0.5" runs 30 frames, "wait 0.01" rounds to
		// 1, and 0 or a negative time still runs one frame.
		int frames = Math.Max(1, (int)Math.Round(seconds * 60));
		for (int i = 0; i < frames && !Runtime.quit; i++) Runtime.Frame();
	}

	/// <summary>
	/// Turns world units into screen pixels through the main camera, so a scene with an enabled
	/// camera is needed. The pointer then stays at that point for later frames.
	/// </summary>
	static void Point(float x, float y) { Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)); }

	static void Show()
	{
		Console.WriteLine("-- scene " + Runtime.loadedLevel + ", time " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + ", time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
		foreach (var o in Runtime.objects)
		{
			var r = o.renderer;
			if (r == null || !r.enabled || !o.activeInHierarchy) continue;
			var s = o.GetComponent<tk2dSprite>();
			var t = o.GetComponent<tk2dTextMesh>();
			var a = o.GetComponent<tk2dSpriteAnimator>();
			Console.WriteLine("  " + o.name + " " + o.transform.position
				+ (s != null ? " sprite " + s.spriteId : "")
				+ (t != null ? " text \"" + t.text + "\"" : "")
				+ (a != null && a.clip != null && a.IsPlaying(a.clip) ? " clip " + a.clip : ""));
		}
		var cam = Camera.main;
		// GUI rectangles measure y down from the top of the screen, so they are flipped as height
		// − y − h. On a 640-pixel screen, a rect at y 270 and 100 high spans screen y 270 to 370
		// from the bottom.
		foreach (var (rect, text) in Runtime.guiButtons)
			Console.WriteLine("  GUI button \"" + text + "\" from " + cam.ScreenToWorldPoint(new Vector3(rect.x, Screen.height - rect.y - rect.height, 0))
				+ " to " + cam.ScreenToWorldPoint(new Vector3(rect.x + rect.width, Screen.height - rect.y, 0)));
		// Each sound is listed once however often it played, and the list is then emptied, so the
		// next show lists only sounds since this one.
		foreach (var sound in Runtime.played.Distinct()) Console.WriteLine("  sound " + sound);
		Runtime.played.Clear();
	}
}
