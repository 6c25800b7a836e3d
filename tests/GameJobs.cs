/*
 * Drives the mission scene the way a player would. Each test opens the menu and presses start,
 * then acts only through Press, Fire, Escape and Wait, and checks the log, what the last frame
 * drew and the live objects that Player and Properties reach through the camera. The log is
 * cleared by each Press, Fire, Escape or Frame but not by Wait, so after a Wait it also holds the
 * waited frames.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameJobs : Play
{
	public GameJobs()
	{
		Open(0);
		Press("start");
	}

	static PlayerRotation Player => (PlayerRotation)GameObject.Find("Main Camera").GetComponent(typeof(PlayerRotation));
	static PlayerProperties Properties => Player.SPlayerProperties;
	/// <summary>
	/// At a screen height of 720, 720 × 0.332 = 239.04 truncates to 239, and 239 / 1.18 ≈ 202.5.
	/// </summary>
	static float FullBar => (int)(Screen.height * 0.332f) / 1.18f;
	/// <summary>
	/// Single fails unless the last frame drew exactly one blood2 texture.
	/// </summary>
	static float Bar => Engine.screen.Single(d => d.what == "blood2").rect.width;
	static AudioSource HeliSound => (AudioSource)GameObject.Find("Apache(Clone)").GetComponent(typeof(AudioSource));

	static bool[] Shown => new[] { Properties.GunTT.activeSelf, Properties.GunMachine.activeSelf, Properties.RL.activeSelf };

	/// <summary>
	/// A shot takes one frame and the wait two more of 1/16 s each, so 30 shots span 90 frames, or
	/// 5.625 s.
	/// </summary>
	static void Shoot(int shots)
	{
		for (int i = 0; i < shots; i++)
		{
			Fire();
			Wait(0.125f);
		}
	}

	[Fact]
	public void level_start()
	{
		Assert.Equal(Player.WEAPON_TT, Player.SelWeapon);
		Assert.Equal(new[] { true, false, false }, Shown);
		Assert.Equal(1000, Properties.playerHealth);
		Assert.Equal(FullBar, Bar);
		Assert.All(new[] { "targetPointer", "fire", "pause", "aim", "rocket", "machine", "gun", "2/15", "30/90", "8/", "∞" }, what => Assert.True(Shows(what), what));
		Assert.Equal(new[] { 25, 39, 64 }, Player.guiSkin.customStyles.Select(s => s.fontSize));
	}

	[Fact]
	public void weapon_change()
	{
		Press("rocket");
		Assert.Equal(new[] { false, false, true }, Shown);
		Press("machine");
		Assert.Equal(new[] { false, true, false }, Shown);
		Assert.Contains("SelectedGun=2", File.ReadAllLines(PlayerPrefs.file));
		Press("gun");
		Assert.Equal(new[] { true, false, false }, Shown);
		Assert.Contains("SelectedGun=1", File.ReadAllLines(PlayerPrefs.file));
	}

	[Fact]
	public void sniper_scope()
	{
		Press("aim");
		Frame();
		Assert.Equal(10, Player.camera.fieldOfView);
		Assert.Contains(("texture", new Rect(0, 0, 1280, 720), "scope"), Engine.screen);
		Assert.Equal(Player.WEAPON_GUN, Player.SelWeapon);
		Assert.True(Properties.GunMachine.activeSelf);
		Press("aim");
		Frame();
		Assert.Equal(40, Player.camera.fieldOfView);
		Assert.False(Shows("scope"));
		Press("aim");
		Escape();
		Press("restart");
		Assert.False(Shows("scope"));
	}

	[Fact]
	public void pistol_fire()
	{
		Fire();
		Assert.Contains("play: GunTT TTFire", Engine.log);
		Assert.Contains("sound: ttfire", Engine.log);
		Assert.True(Shows("7/") && Shows("fireh2"));
		Fire();
		// The second Fire's frame cleared the log, so this shows that a shot fired at once after
		// another is refused and the count stays at 7.
		Assert.DoesNotContain("play: GunTT TTFire", Engine.log);
		Assert.True(Shows("7/"));
		Frame();
		Assert.True(Shows("fire") && !Shows("fireh2"));
		// Shots 2 to 8, a second apart, use the rest of the eight rounds, and the test expects the
		// last of them to start the reload.
		for (int shot = 2; shot <= 8; shot++)
		{
			Wait(1);
			Fire();
		}
		Assert.Contains("play: GunTT TTReload", Engine.log);
		Assert.True(Shows("8/"));
	}

	[Fact]
	public void machine_gun_fire()
	{
		Press("machine");
		Fire();
		Assert.Equal(new[] { "new: GunFireFlame(Clone) at (0.3, -0.1, 1.2)", "play: GunMachine Fire", "sound: fire" }, Engine.log.Take(3));
		Assert.True(Shows("29/90"));
	}

	[Fact]
	public void empty_magazine_reloads_from_the_reserve_and_an_empty_one_clicks()
	{
		Press("machine");
		// Thirty shots empty the magazine, and the reload takes 30 of the 90 in reserve.
		Shoot(30);
		Assert.Contains("play: GunMachine Reload", Engine.log);
		Assert.Contains("sound: reload", Engine.log);
		Assert.True(Shows("30/60"));
		// While the reload plays, a shot makes no fire animation and the gun button is refused.
		Fire();
		Assert.DoesNotContain("play: GunMachine Fire", Engine.log);
		Press("gun");
		Assert.Equal(new[] { false, true, false }, Shown);
		Assert.Equal(Player.WEAPON_GUN, Player.SelWeapon);
		Wait(4);
		Press("machine");
		Shoot(30);
		Assert.True(Shows("30/30"));
		Wait(4);
		// Each magazine takes 30 more from the reserve, down to 30/0. After the last one nothing
		// is left to reload, giving 0/0.
		Shoot(30);
		Assert.True(Shows("30/0"));
		Wait(4);
		Shoot(30);
		Assert.True(Shows("0/0"));
		Wait(1);
		Fire();
		Assert.Equal(new[] { "sound: empty" }, Engine.log);
		Fire();
		Assert.Empty(Engine.log);
	}

	[Fact]
	public void rocket_fire()
	{
		Press("rocket");
		Fire();
		Assert.Contains("new: Rocket(Clone) at (0.3, -0.2, 1)", Engine.log);
		Assert.Equal(new Vector3(0, 0, 5000), GameObject.Find("Rocket(Clone)").rigidbody.force);
		Assert.Contains("sound: rocket", Engine.log);
		// One of the 2 rockets at start is gone. A second shot fired at once is refused, and the
		// launcher's rocket reappears only after the wait.
		Assert.True(Shows("1/15"));
		Assert.False(Player.rlRocket.activeSelf);
		Fire();
		Assert.True(Shows("1/15"));
		Wait(1);
		Assert.True(Player.rlRocket.activeSelf);
		Fire();
		Assert.True(Shows("0/15"));
		Wait(1.5f);
		Assert.False(Player.rlRocket.activeSelf);
		Fire();
		Assert.Equal(new[] { "sound: empty" }, Engine.log);
		// Switching back to the empty launcher is refused, so the machine gun stays selected.
		Press("machine");
		Press("rocket");
		Assert.Equal(Player.WEAPON_GUN, Player.SelWeapon);
		Assert.False(Properties.RL.activeSelf);
	}

	[Fact]
	public void bullet_hits()
	{
		Fire();
		// Physics.Raycast puts a hit where the ray enters the box of what it hit, so 19.5 is that
		// box's near face.
		Assert.Contains("new: Blood(Clone) at (0, 0, 19.5)", Engine.log);
		Assert.Contains("play: Soldier StandingGetHit", Engine.log);
		Assert.Contains("play: Soldier Recovery_knocked_backward", Engine.log);
		Assert.NotNull(GameObject.Find("Soldier"));
		Wait(1);
		// This new enemy is nearer than the Soldier, so it takes the next shot. As this is its
		// first hit, it plays no death animation.
		Scenes.Target("Other", "Enemy1", 10, new Vector3(1, 2, 1)).AddComponent<Animation>();
		Fire();
		Assert.Contains("play: Other StandingGetHit", Engine.log);
		Assert.DoesNotContain(Engine.log, e => e.Contains("Daying"));
	}

	[Fact]
	public void the_second_hit_kills_an_enemy()
	{
		Fire();
		Wait(1);
		Fire();
		Assert.Contains(Engine.log, e => e == "play: Soldier Dayingonbelt" || e == "play: Soldier Daying_on_back");
		Wait(1.5f);
		Assert.Contains("gone: Soldier", Engine.log);
		Assert.Null(GameObject.Find("Soldier"));
	}

	[Theory]
	[InlineData("Container", "Metal")]
	[InlineData("Tower", "Wood")]
	[InlineData("Terrain", "Dust")]
	public void bullets_leave_the_effect_of_what_they_hit(string tag, string effect)
	{
		// The centre ray enters a one-unit box centred 10 ahead at 9.5. Only a Container adds the
		// metal sound.
		Scenes.Target("Target", tag, 10, new Vector3(1, 1, 1));
		Fire();
		Assert.Contains("new: " + effect + "(Clone) at (0, 0, 9.5)", Engine.log);
		Assert.Equal(tag == "Container", Engine.log.Contains("sound: metal"));
	}

	[Fact]
	public void a_Health_pack_restores_full_health()
	{
		Properties.playerHealth = 500;
		Frame();
		var pack = Scenes.Target("Pack", "Health", 10, new Vector3(1, 1, 1));
		Fire();
		Assert.False(pack.activeSelf);
		Assert.Equal(1000, Properties.playerHealth);
		Frame();
		Assert.Equal(FullBar, Bar);
	}

	[Fact]
	public void rocket_hits()
	{
		Press("rocket");
		Fire();
		Wait(0.5f);
		Assert.Contains("new: Explosion(Clone) at (0, 0, 19.5)", Engine.log);
		Assert.Null(GameObject.Find("Soldier"));
		Wait(0.5f);
		Fire();
		Wait(0.5f);
		Assert.Contains("gone: Apache(Clone)", Engine.log);
	}

	[Fact]
	public void a_rocket_destroys_what_it_hit_while_the_next_flies()
	{
		Press("rocket");
		// Each frame adds exactly 1/16 s, a binary fraction, so the remainder reaches 0.75 exactly
		// within 16 frames and the loop ends.
		while (Time.time % 1 != 0.75f)
			Frame();
		Fire();
		// The Wall appears after the first rocket left for the Soldier, and it is what the second
		// rocket, fired five frames later, meets. The Soldier must still fall, the Wall, being a
		// Tower, must survive, and both rockets must be removed.
		Scenes.Target("Wall", "Tower", 10, new Vector3(1, 1, 1));
		Wait(0.3125f);
		Fire();
		Assert.True(Shows("0/15"));
		Wait(2);
		Assert.Null(GameObject.Find("Soldier"));
		Assert.NotNull(GameObject.Find("Wall"));
		Assert.Equal(2, Engine.log.Count(e => e == "gone: Rocket(Clone)"));
	}

	[Theory]
	[InlineData("Container", 19.5f)]
	[InlineData("Tower", 9.5f)]
	public void rockets_explode_a_Container_behind_the_hit_and_a_Tower_at_it(string tag, float z)
	{
		Scenes.Target("Target", tag, 10, new Vector3(1, 1, 1));
		Press("rocket");
		Fire();
		Wait(0.75f);
		// A Tower explodes at the hit within 0.75 s, while a Container's explosion comes later,
		// behind it. Neither target is destroyed.
		Assert.Equal(tag == "Tower", Engine.log.Any(e => e.StartsWith("new: Explosion")));
		Wait(0.5f);
		Assert.Contains($"new: Explosion(Clone) at (0, 0, {z})", Engine.log);
		Assert.NotNull(GameObject.Find("Target"));
	}

	[Fact]
	public void pause()
	{
		Press("pause");
		Assert.True(PlayerRotation.isPause);
		Assert.Contains("ad: banner shown", Engine.log);
		Assert.Contains("ad: interstitial shown", Engine.log);
		Assert.True(Shows("gamepause") && Shows("resume") && Shows("restart") && Shows("home"));
		Frame();
		Assert.False(Shows("fire") || Shows("pause"));
		Assert.False(HeliSound.enabled);
		Press("resume");
		Frame();
		Assert.True(Shows("fire") && HeliSound.enabled);
		// Pausing again with Escape is expected to show the pause screen without a new banner
		// request.
		Escape();
		Assert.True(Shows("gamepause"));
		Assert.DoesNotContain("ad: banner shown", Engine.log);
		Press("restart");
		Assert.Contains("level: 1", Engine.log);
		Assert.True(Shows("fire"));
		Escape();
		Press("home");
		Assert.Contains("level: 0", Engine.log);
		Assert.True(Shows("start"));
	}

	[Fact]
	public void no_pause_screen_while_the_check_points_are_clear()
	{
		CharacterEnemyAI.isCheckPointsClear = true;
		Press("pause");
		Assert.True(PlayerRotation.isPause);
		Assert.False(Shows("gamepause"));
	}

	[Fact]
	public void game_over()
	{
		Properties.playerHealth = 0;
		Frame();
		Assert.Contains("ad: banner shown", Engine.log);
		Assert.Contains("ad: interstitial shown", Engine.log);
		Assert.Equal(new[] { false, false, false }, Shown);
		Assert.True(PlayerRotation.isPause);
		Assert.True(Shows("gameover") && Shows("restart") && Shows("home"));
		Assert.False(Shows("targetPointer") || Shows("pause"));
		Press("restart");
		Assert.Contains("level: 1", Engine.log);
		Assert.Equal(1000, Properties.playerHealth);
		Properties.playerHealth = 0;
		Frame();
		Press("home");
		Assert.Contains("level: 0", Engine.log);
	}

	[Fact]
	public void health_bar()
	{
		Assert.Equal(FullBar, Bar);
		Properties.playerHealth = 500;
		Frame();
		// Half health gives half the width, compared to 3 decimals because both are floats.
		Assert.Equal(FullBar / 2, Bar, 3);
	}
}
