using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the scenes as the start builds them, one test after another, each from a clean state.
public abstract class Play
{
	protected Play()
	{
		// A temp file keeps tests away from real prefs, and deleting all of it starts every test
		// with no saved settings.
		PlayerPrefs.file = Path.Combine(Path.GetTempPath(), "PakArmySniper.tests.prefs");
		PlayerPrefs.DeleteAll();
		// These statics outlive a test, which is also why tests must not run in parallel.
		menu.isQuit = menu.isPlay = PlayerRotation.isPause = PlayerRotation.isSnipper = CharacterEnemyAI.isCheckPointsClear = false;
		Screen.sleepTimeout = 0;
		Engine.quit = false;
	}

	protected static void Open(int level)
	{
		Scenes.Start(level);
		Frame();
	}

	// One frame (two where it loads a scene); the log then holds what happened since.
	protected static void Frame()
	{
		Engine.log.Clear();
		Program.Step();
	}

	protected static void Wait(float seconds) => Engine.Wait(seconds);

	protected static void Press(string art)
	{
		// The last button drawn with that name is clicked at its centre.
		var r = Engine.screen.Last(d => d.kind == "button" && d.what == art).rect;
		Engine.click = new Vector2(r.x + r.width / 2, r.y + r.height / 2);
		Frame();
	}

	protected static void Escape()
	{
		Engine.key = KeyCode.Escape;
		Frame();
	}

	// A finger on the fire area, from the screen's bottom-left.
	protected static void Fire()
	{
		Engine.touches.Add(new Vector2(1180, 150));
		Frame();
	}

	protected static bool Shows(string what) => Engine.screen.Any(d => d.what == what);
}
