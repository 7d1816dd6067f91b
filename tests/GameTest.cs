using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a new run of the host: the scripts' static state as it was at first, a fresh
/// engine, its own preferences file, and the console captured.
/// </summary>
public abstract class GameTest : IDisposable
{
	static readonly (FieldInfo, object)[] initial = typeof(Button).Assembly.GetTypes()
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsInitOnly && !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToArray();
	readonly TextWriter stdout = Console.Out;
	readonly StringWriter console = new StringWriter();
	protected readonly string folder = Directory.CreateTempSubdirectory().FullName;

	protected GameTest()
	{
		AndroidSide.UMGameAgent.calls.Clear();
		AndroidSide.MMBilling.answerPaid = false;
		PlayerPrefs.FilePath = Path.Combine(folder, "prefs.txt");
		Relaunch();
		Console.SetOut(console);
	}

	public void Dispose()
	{
		Console.SetOut(stdout);
		Directory.Delete(folder, true);
	}

	/// <summary>Quits and starts again with the same preferences file.</summary>
	protected static void Relaunch()
	{
		foreach (var (field, value) in initial) field.SetValue(null, value);
		Runtime.Reset();
		Runtime.SceneBuilder = Scenes.Build;
		PlayerPrefs.FilePath = PlayerPrefs.FilePath;
		UnityEngine.Random.seed = 7;
	}

	/// <summary>Starts in the menu and, for a game mode, loads it as the menu's buttons do.</summary>
	protected static void Start(int level)
	{
		Runtime.Load(Scenes.Menu);
		if (level == Scenes.Menu) return;
		Application.LoadLevel(level);
		Runtime.Frame();
	}

	protected string Output { get { return console.ToString(); } }
	protected static void Do(params string[] commands) { foreach (var c in commands) Program.Command(c); }
	protected static void Tap(float x, float y) { Do(string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", x, y)); }
	protected static void Tap(Component c) { Tap(c.transform.position.x, c.transform.position.y); }
	protected static string Text(string name) { return GameObject.Find(name).GetComponent<tk2dTextMesh>().text; }
	protected static T Find<T>() where T : UnityEngine.Object { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
	protected static T[] All<T>() where T : Behaviour
	{
		return Runtime.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).Where(b => b.enabled).ToArray();
	}

	/// <summary>Runs frames until the condition holds, for at most the seconds given.</summary>
	protected static bool Until(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !condition(); i++) Runtime.Frame();
		return condition();
	}

	/// <summary>A live target of a mode, high enough on the screen to be tapped, that the filter takes.</summary>
	protected static T Target<T>(Func<T, bool> filter, float seconds = 10) where T : Behaviour
	{
		T found = null;
		Assert.True(Until(() => (found = All<T>().FirstOrDefault(t => t.transform.position.y > -2.5f && filter(t))) != null, seconds));
		return found;
	}

	/// <summary>Holds the pointer down on the object, following it, while the condition is false.</summary>
	protected static bool HoldOn(Func<Component> target, Func<bool> until, float seconds, Action everyFrame = null)
	{
		for (int i = 0; i < seconds * 60 && !until(); i++)
		{
			everyFrame?.Invoke();
			var c = target();
			if (c) Input.mousePosition = Camera.main.WorldToScreenPoint(c.transform.position);
			Runtime.pointerDown = true;
			Runtime.Frame();
		}
		Runtime.pointerDown = false;
		Runtime.Frame();
		return until();
	}
}
