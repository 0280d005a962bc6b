// Does the engine's part for the game: builds the scene that the editor would hold, runs frames at
// 30 a second of game time from typed commands, and prints what the screen shows after each one.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	const float FrameSeconds = 1f / 30f;
	const string Commands = "commands: mouse X Y, down, up, click, press KEY, release KEY, wait SECONDS, cheat SCALE (KEY: R or Escape)";

	/// <summary>
	/// Builds a template object that is never added to Engine.scene, so it gets no frames itself;
	/// the objects named "Life(Clone)" and "RainLife(Clone)" that appear in the scene are copies of
	/// these templates.
	/// </summary>
	static GameObject Life(string name)
	{
		var life = new GameObject(name);
		life.AddComponent<Rigidbody>();
		life.AddComponent<Collider>();
		life.AddComponent<MeshRenderer>();
		life.AddComponent<TrailRenderer>();
		life.AddComponent<ParticleSystem>();
		life.AddComponent<LifeScript>();
		return life;
	}

	// Clears the engine and loads the game's scene; returns the world controller, from which the rest is reached.
	public static GaiaScript BuildScene()
	{
		// Engine state is static, so clearing it is what lets a second BuildScene, as in the
		// tests, start again at time 0 with no keys held.
		Engine.Clear();
		var player = new GameObject("Player");
		player.AddComponent<Rigidbody>();
		player.AddComponent<Collider>();
		player.AddComponent<ParticleSystem>();
		player.AddComponent<MeshRenderer>();
		player.AddComponent<Halo>();
		var playerScript = player.AddComponent<PlayerScript>();
		var cam = new GameObject("Camera");
		var camera = cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		var trolly = cam.AddComponent<CamTrollyScript>();
		trolly.Follow = player;
		trolly.zoomDecaySeconds = 30f;
		var stars = new GameObject("Starfield");
		var gaia = new GameObject("Gaia").AddComponent<GaiaScript>();
		gaia.LifePrefab = Life("Life");
		gaia.RainLifePrefab = Life("RainLife");
		gaia.CameraReference = camera;
		gaia.PlayerReference = player;
		gaia.starfield_ref = stars.AddComponent<ParticleSystem>();
		gaia.titlescreen = new Texture2D();
		gaia.guiSTYLEZ = new GUIStyle();
		gaia.guiSTYLEZ_blue = new GUIStyle();
		gaia.guiSTYLEZ_secret = new GUIStyle();
		playerScript.GaiaRef = gaia;
		// Only these four objects receive frames; the two Life templates stay outside the scene.
		Engine.scene.AddRange(new[] { player, cam, stars, gaia.gameObject });
		return gaia;
	}

	// Applies one command, then runs one frame, or for wait, frames until that much game time has passed.
	public static void Do(GaiaScript gaia, string line)
	{
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// For every command but wait, end equals the current time, so the do-while below runs
		// exactly one frame. "wait 0.1" at t = 1 sets end to 1.1 and steps 1/30 s frames until the
		// time reaches it, about three frames.
		float end = Time.time;
		bool click = false;
		try
		{
			switch (w.FirstOrDefault())
			{
			case "mouse": Input.mousePosition = new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0f); break;
			case "down": Input.Hold(KeyCode.Mouse0); break;
			case "up": Input.Release(KeyCode.Mouse0); break;
			// The button is released after the first frame, so a click is seen as pressed for
			// exactly one frame.
			case "click": Input.Hold(KeyCode.Mouse0); click = true; break;
			case "press": Input.Hold(Enum.Parse<KeyCode>(w[1])); break;
			case "release": Input.Release(Enum.Parse<KeyCode>(w[1])); break;
			case "wait": end += float.Parse(w[1]); break;
			case "cheat": ((PlayerScript)gaia.PlayerReference.GetComponent("PlayerScript")).CheatSetTimeScale = float.Parse(w[1]); break;
			default: throw new FormatException();
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			Console.WriteLine(Commands);
			return;
		}
		// Stops early once a script has quit the application, even in the middle of a wait.
		do
		{
			Engine.Frame(FrameSeconds);
			if (click)
				Input.Release(KeyCode.Mouse0);
		} while (Time.time < end && !Application.hasQuit);
	}

	public static string Show(GaiaScript gaia)
	{
		// An entry with no text is the title texture and is shown by its alpha. Label text has
		// newlines and tabs collapsed so the summary stays on one line.
		var drawn = GUI.drawn.Select(d => d.text == null ? $" title {d.color.a:0.00}" : $" \"{string.Join(" ", d.text.Split(new[] { '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries))}\"");
		var orb = gaia.PlayerReference.transform.position;
		var sky = gaia.CameraReference.backgroundColor;
		var music = (AudioSource)gaia.CameraReference.GetComponent("AudioSource");
		// Counts scene objects whose LifeScript has been touched. Objects without one give null
		// and are skipped.
		int lit = Engine.scene.Count(o => (o.GetComponent("LifeScript") as LifeScript)?.touched == true);
		return $"t {Time.time:0.00} seq {gaia.gameSequence}{string.Concat(drawn)} | orb {orb.x:0.0} {orb.z:0.0} camera {gaia.CameraReference.transform.position.y:0.0}"
			+ $" sky {sky.r:0.00} {sky.g:0.00} {sky.b:0.00} | lit {lit} touched {gaia.livesTouched} memories {gaia.memories} soulmate {gaia.soulmatefound}"
			+ $" | music {music.isPlaying} stars {gaia.starfield_ref.isPlaying}";
	}

	public static void Main()
	{
		var gaia = BuildScene();
		// Ends at end of input or as soon as the game quits.
		for (string line; !Application.hasQuit && (line = Console.ReadLine()) != null;)
		{
			Do(gaia, line);
			Console.WriteLine(Show(gaia));
		}
		if (Application.hasQuit)
			Console.WriteLine("quit");
	}
}
