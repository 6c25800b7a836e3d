// The start: does the engine's part that Unity's player does on a phone. It builds the game's two scenes in code
// (no scene files here) and plays frames from commands typed on standard input: tap X Y, touch X Y, key Escape, wait S.
using System;
using System.Globalization;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Sets a 1280x720 screen and makes Build the engine's scene builder before Engine.Load runs,
	/// so the builder is in place when the level loads.
	/// </summary>
	public static void Start(int level)
	{
		Screen.width = 1280;
		Screen.height = 720;
		Engine.buildScene = Build;
		Engine.Load(level);
	}

	/// <summary>
	/// Level 0 builds only the menu, which has its own audio source. Any other level number builds
	/// the shooting scene. That scene has a camera object carrying the player components, two
	/// animated guns and a hidden rocket launcher. It also has effect prefabs, a soldier target,
	/// terrain, and an Apache instance 60 units ahead.
	/// </summary>
	public static void Build(int level)
	{
		if (level == 0)
		{
			var music = new GameObject("MenuAudio");
			music.AddComponent<AudioSource>();
			var m = new GameObject("Menu").AddComponent<menu>();
			m.mySkin = new GUISkin();
			m.MenuAudio = music;
			return;
		}
		var player = new GameObject("Main Camera") { tag = "MainCamera" };
		player.AddComponent<Camera>();
		var properties = player.AddComponent<PlayerProperties>();
		var p = player.AddComponent<PlayerRotation>();
		p.character = player.AddComponent<CharacterController>();
		p.SPlayerProperties = properties;
		p.cameraPos = player;
		p.guiSkin = new GUISkin { customStyles = new[] { new GUIStyle(), new GUIStyle(), new GUIStyle() } };
		p.snipper = new Texture2D { name = "scope" };
		p.ReloadSound = new AudioClip { name = "reload" };
		p.FireSound = new AudioClip { name = "fire" };
		p.TTFireSound = new AudioClip { name = "ttfire" };
		p.EmptyBurstSound = new AudioClip { name = "empty" };
		p.RLFireSound = new AudioClip { name = "rocket" };
		p.woodSound = new AudioClip { name = "wood" };
		p.metalSound = new AudioClip { name = "metal" };
		// Clip lengths are in seconds, for example TTFire 0.25 and TTReload 1. Only GunTT stays
		// active, because GunMachine and RL are hidden next.
		properties.GunTT = Animated(new GameObject("GunTT"), ("TTFire", 0.25f), ("TTReload", 1));
		properties.GunMachine = Animated(new GameObject("GunMachine"), ("Fire", 0.125f), ("Reload", 2));
		properties.RL = new GameObject("RL");
		properties.GunMachine.SetActive(false);
		properties.RL.SetActive(false);
		p.rlRocket = new GameObject("Rocket");
		p.rlRocket.transform.position = new Vector3(0.3f, -0.2f, 1);
		p.rlRocket.AddComponent<Rigidbody>();
		p.prefebRLPartical = new GameObject("RLPartical");
		p.prefebRLPartical.SetActive(false);
		p.gunFireFlamePos = new GameObject("GunFireFlamePos");
		p.gunFireFlamePos.transform.position = new Vector3(0.3f, -0.1f, 1.2f);
		p.gunFireFlame = Engine.Prefab("GunFireFlame");
		p.prefebFireEffect = Engine.Prefab("Blood");
		p.prefebMetal = Engine.Prefab("Metal");
		p.prefebWood = Engine.Prefab("Wood");
		p.prefebTerrain = Engine.Prefab("Dust");
		p.prefabExplosion = Engine.Prefab("Explosion");
		// The soldier stands at z 20 with a 1x2x1 collider and four hit and death clips. The
		// terrain is a 2000x2000 box at z 300.
		Animated(Target("Soldier", "Enemy1", 20, new Vector3(1, 2, 1)),
			("StandingGetHit", 0.5f), ("Recovery_knocked_backward", 1), ("Dayingonbelt", 1.5f), ("Daying_on_back", 1));
		Target("Terrain", "Terrain", 300, new Vector3(2000, 2000, 1));
		var apache = Engine.Prefab("Apache");
		apache.tag = "Heli";
		apache.AddComponent<Collider>().size = new Vector3(12, 4, 12);
		apache.AddComponent<AudioSource>();
		// Places an instance of the tagged Apache, with its collider and audio, at z 60.
		UnityEngine.Object.Instantiate(apache, new Vector3(0, 0, 60), Quaternion.identity);
	}

	// Something to shoot at, z ahead of the camera's start.
	public static GameObject Target(string name, string tag, float z, Vector3 size)
	{
		var target = new GameObject(name) { tag = tag };
		target.transform.position = new Vector3(0, 0, z);
		target.AddComponent<Collider>().size = size;
		return target;
	}

	/// <summary>
	/// Gives each named clip its length on a new Animation component. It returns the same object,
	/// so Build can wrap a Target call in it.
	/// </summary>
	static GameObject Animated(GameObject o, params (string name, float length)[] clips)
	{
		var animation = o.AddComponent<Animation>();
		foreach (var clip in clips)
			animation[clip.name].length = clip.length;
		return o;
	}
}

public static class Program
{
	/// <summary>
	/// Loads the menu and shows its first frame. It then reads commands until the engine sets quit
	/// or input ends.
	/// </summary>
	public static void Main()
	{
		Scenes.Start(0);
		Step();
		Show();
		for (string line; !Engine.quit && (line = Console.ReadLine()) != null; )
		{
			// Dropping empty entries lets repeated spaces through, so "tap  10 20" still gives
			// three words.
			var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			float a = 0, b = 0;
			// The invariant culture makes "12.5" parse on any locale.
			bool point = w.Length == 3 && Number(w[1], out a) && Number(w[2], out b);
			// tap sets one click, touch appends to the touch list, and key takes a KeyCode name.
			// Anything else is echoed as unknown and skips the frame, including wait with a bad
			// number.
			if (point && w[0] == "tap")
				Engine.click = new Vector2(a, b);
			else if (point && w[0] == "touch")
				Engine.touches.Add(new Vector2(a, b));
			else if (w.Length == 2 && w[0] == "key" && Enum.TryParse(w[1], out KeyCode key))
				Engine.key = key;
			else if (!(w.Length == 2 && w[0] == "wait" && Number(w[1], out a)))
			{
				Console.WriteLine("unknown: " + line);
				continue;
			}
			// Wait advances time by the given seconds instead of stepping a frame. Every accepted
			// command then prints the screen.
			if (w[0] == "wait")
				Engine.Wait(a);
			else
				Step();
			Show();
		}
	}

	// A frame, and the new scene's first frame where it loaded one.
	public static void Step()
	{
		if (Engine.Frame())
			Engine.Frame();
	}

	static void Show()
	{
		Console.WriteLine(FormattableString.Invariant($"screen at {Time.time:0.###} s:"));
		foreach (var d in Engine.screen)
			Console.WriteLine($"  {d.kind} {d.rect} {d.what}");
		foreach (var e in Engine.log)
			Console.WriteLine("> " + e);
		// Clearing after printing shows each log entry once.
		Engine.log.Clear();
	}

	/// <summary>
	/// Float style allows a sign, a decimal point and an exponent, but not thousands separators.
	/// </summary>
	static bool Number(string s, out float value) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
}
