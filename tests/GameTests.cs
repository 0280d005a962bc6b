// One test for each of the game's jobs, through the example's scene and commands and the stand-in's frames.
// The engine state is static: the tests stay in this one class, which xunit runs one at a time.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test drives a fresh scene from the field initializer, because xunit makes a new instance
/// per test, and uses the example's command strings. The helpers read results back from
/// Engine.scene and GUI.drawn. Until waits to a time counted from gaia.startTime, so checks at
/// fixed round times don't depend on how long the setup commands took. A test that calls BuildScene
/// again clears the static engine, so references taken from the old scene no longer take part in
/// frames.
/// </summary>
public class GameTests
{
	GaiaScript gaia = Program.BuildScene();

	void Do(params string[] lines) { foreach (var line in lines) Program.Do(gaia, line); }
	/// <summary>
	/// With startTime 2 and time 1.5, Until(59) sends "wait 59.5". If the target is already past,
	/// the negative wait still steps one frame.
	/// </summary>
	void Until(float sinceStart) => Do($"wait {gaia.startTime + sinceStart - Time.time}");
	static T Get<T>(GameObject o) where T : Component => (T)o.GetComponent(typeof(T).Name);
	static GameObject[] Named(string name) => Engine.scene.Where(o => o.name == name).ToArray();
	/// <summary>
	/// Throws unless exactly one image was drawn in the last frame.
	/// </summary>
	static float Title => GUI.drawn.Single(d => d.image != null).color.a;
	static string[] Labels => GUI.drawn.Where(d => d.text != null).Select(d => d.text).ToArray();

	[Fact]
	public void TitleFadesInIsSkippedByAClickAndFadesOutWhenTheRoundStarts()
	{
		// With no input at all the sequence reaches 1 by itself.
		Do("wait 2.1");
		Assert.Equal(1, gaia.gameSequence);
		gaia = Program.BuildScene();
		Do("wait 1");
		Assert.Equal(0, gaia.gameSequence);
		Assert.InRange(Title, 0.45f, 0.55f);
		// The click skips the rest of the fade-in, so the title is fully opaque at once.
		Do("click");
		Assert.Equal(1, gaia.gameSequence);
		Assert.Equal(1f, Title);
		Do("click", "wait 0.5");
		Assert.Equal(2, gaia.gameSequence);
		Assert.InRange(Title, 0.45f, 0.55f);
		Do("wait 0.6");
		Assert.True(Title <= 0f);
	}

	[Fact]
	public void RoundStartSpawnsLivesAndTheSoulmateOfTheOtherKind()
	{
		// Gives the rain template a rotation that the soulmate clone must carry over.
		var turned = new Quaternion { y = 1f };
		gaia.RainLifePrefab.transform.rotation = turned;
		Do("click", "click");
		var lives = Named("Life(Clone)");
		Assert.Equal(1024, lives.Length);
		Assert.All(lives, o => Assert.True(o.transform.position.magnitude > 5f && System.Math.Abs(o.transform.position.x) < 251f && System.Math.Abs(o.transform.position.z) < 251f));
		Assert.All(lives, o => Assert.False(Get<LifeScript>(o).soulmate));
		var soulmate = Named("RainLife(Clone)").Single();
		Assert.True(Get<LifeScript>(soulmate).soulmate);
		Assert.Equal(turned, soulmate.transform.rotation);
		Assert.True(Get<AudioSource>(gaia.CameraReference.gameObject).isPlaying);
		Assert.True(gaia.starfield_ref.isPlaying);

		gaia = Program.BuildScene();
		// R is held from before the round starts, which swaps the kinds: 1024 rain lives and one
		// plain soulmate.
		Do("press R", "click", "click");
		Assert.Equal(1024, Named("RainLife(Clone)").Length);
		Assert.True(Get<LifeScript>(Named("Life(Clone)").Single()).soulmate);
	}

	[Fact]
	public void OrbSteersTowardThePointerGlidesToAStopAndEscapeQuits()
	{
		// The pointer sits at the right edge, halfway up the 1024 by 768 screen, so steering is
		// along +x only.
		Do("click", "click", "mouse 1024 384", "down", "wait 1");
		var body = Get<Rigidbody>(gaia.PlayerReference);
		Assert.Equal(7.5f, body.velocity.x, 3);
		Assert.Equal(0f, body.velocity.z, 3);
		Assert.InRange(gaia.PlayerReference.transform.position.x, 7f, 8f);
		Do("up");
		// A single frame without the button takes x velocity from 7.5 to 6.75, a factor of 0.9.
		Assert.Equal(6.75f, body.velocity.x, 3);
		Assert.False(Application.hasQuit);
		Do("press Escape");
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void TouchLightsALifeOnceAndTheLightPassesToPlainLives()
	{
		Do("click", "click");
		// Every life starts within 251 of the origin, so at 1000 only the objects moved there can
		// overlap.
		var far = new Vector3(1000f, 0f, 1000f);
		var aside = far + new Vector3(20f, 0f, 0f);
		gaia.PlayerReference.transform.position = far;
		var a = Named("Life(Clone)")[0];
		var b = Named("Life(Clone)")[1];
		var lit = new Color(0.4f, 0.84f, 1.0f);
		// "wait 0" runs exactly one frame, so each meeting gets one overlap check.
		void Meet(GameObject life, Vector3 at) { life.transform.position = at; Do("wait 0"); }

		Meet(a, far);
		// Moving a 20 away ends its overlap with the orb, so a later meeting counts as a new
		// enter.
		Meet(a, aside);
		Assert.Equal(1, gaia.livesTouched);
		Assert.Equal(lit, Get<MeshRenderer>(a).material.colors["_Color"]);
		Assert.Equal(600f, Get<TrailRenderer>(a).time);
		Assert.True(Get<ParticleSystem>(a).isPlaying);
		Assert.NotEqual(lit, Get<MeshRenderer>(b).material.colors["_Color"]);

		// A plain life meeting the lit one gains the light as a memory and gets the shorter 180
		// trail.
		Meet(b, aside);
		Assert.Equal(1, gaia.memories);
		Assert.Equal(lit, Get<MeshRenderer>(b).material.colors["_Color"]);
		Assert.Equal(180f, Get<TrailRenderer>(b).time);

		Assert.False(gaia.soulmatefound);
		Meet(Named("RainLife(Clone)").Single(), far);
		Assert.True(gaia.soulmatefound);
		// Meeting a again is a fresh touch, but memories stay at 1.
		Meet(a, far);
		Assert.Equal(2, gaia.livesTouched);
		Assert.Equal(1, gaia.memories);
	}

	[Fact]
	public void CameraRisesAboveTheOrbAndTheSkyTurnsToSunset()
	{
		Do("click", "click", "mouse 1024 384", "down", "wait 1", "up", "wait 2");
		var cam = gaia.CameraReference;
		var orb = gaia.PlayerReference.transform.position;
		Assert.Equal(orb.x, cam.transform.position.x, 2);
		Assert.Equal(orb.z, cam.transform.position.z, 2);
		float height = cam.transform.position.y;
		// One more frame lifts the camera further, so the rise continues after the orb stops.
		Do("wait 0");
		Assert.True(cam.transform.position.y > height);

		Until(59f);
		Assert.Equal(new Color(0.62f, 0.84f, 0.84f), cam.backgroundColor);
		Until(119f);
		Assert.True(gaia.starfield_ref.isPlaying);
		Until(120f);
		Assert.Equal(0.31f, cam.backgroundColor.r, 2);
		Assert.Equal(0.42f, cam.backgroundColor.g, 2);
		Until(121f);
		Assert.False(gaia.starfield_ref.isPlaying);
	}

	[Fact]
	public void RoundEndsWithFrozenScoresTheQuoteAndAScreenshot()
	{
		// Removing the file first means its existence later can only come from the final click.
		File.Delete("IWillBeRemembered.png");
		Do("click", "click");
		var player = gaia.PlayerReference;
		// Placing the soulmate on the orb makes it found before the round ends.
		Named("RainLife(Clone)").Single().transform.position = player.transform.position;
		Until(181f);
		Assert.Equal(3, gaia.gameSequence);
		Assert.Equal(new Vector3(), Get<Rigidbody>(player).velocity);
		Assert.Null(player.GetComponent("MeshRenderer"));
		Assert.False(Get<Halo>(player).enabled);
		Assert.False(Get<ParticleSystem>(player).isPlaying);
		Assert.True(gaia.scoreLives >= 1);
		string score = $"You touched {gaia.scoreLives} lives.\n{gaia.scoreLives + gaia.scoreMemories} people will remember you.";
		Assert.Equal(new[] { score }, Labels);
		float height = gaia.CameraReference.transform.position.y;

		// Raising the live counters after the end shows that the shown scores stay frozen.
		gaia.livesTouched += 5;
		gaia.memories += 5;
		Until(197f);
		Assert.Equal(4, gaia.gameSequence);
		Assert.Equal(score, Labels[0]);
		Assert.Contains(Labels, l => l.StartsWith("You found your soulmate."));
		Assert.Contains(Labels, l => l.Contains("Once we accept our limits, we go beyond them."));
		Assert.Equal(height, gaia.CameraReference.transform.position.y);
		Assert.False(File.Exists("IWillBeRemembered.png"));
		Do("click");
		Assert.True(File.Exists("IWillBeRemembered.png"));
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void CheatRunsGameTimeFasterPerFrame()
	{
		// After "cheat 2" each 1/30 s frame advances game time by 2/30.
		Do("wait 1", "cheat 2");
		float t = Time.time;
		Engine.Frame(1f / 30f);
		Assert.Equal(2f / 30f, Time.time - t, 4);
	}
}
