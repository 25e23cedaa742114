/*
 * Checks the scene that Program.Load builds by running commands through Program.Run and reading
 * both the objects' state and what the engine prints. Each test gets a fresh instance whose
 * constructor seeds the random generator, reloads the scene and only then redirects the console,
 * so the screen holds only output from that test's own frames. Frames runs single-frame waits with
 * a check after each, and Turns builds on it to record a creature's turn in every frame. Tests run
 * one at a time because the engine, the input and the console are static and shared.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class WorldTests
{
	readonly StringWriter screen = new StringWriter();

	public WorldTests()
	{
		UnityEngine.Random.InitState(7);
		Program.Load();
		Console.SetOut(screen);
	}

	static Transform At(string name) => GameObject.Find(name).transform;
	static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
	static void Run(string command) => Program.Run(command);

	// The altitude of the scene's ground (radius 10 about (0, 1, 0)) under p.
	static float Ground(Vector3 p) => p.normalized.y + MathF.Sqrt(p.normalized.y * p.normalized.y + 99);

	static void Frames(int n, Action check)
	{
		for (int i = 0; i < n; i++)
		{
			Run("wait 1");
			check();
		}
	}

	// Runs n frames like Frames and gives the creature's turn about its up in each, in degrees.
	static float[] Turns(string name, int n, Action check)
	{
		float[] turns = new float[n];
		Transform t = At(name);
		Vector3 forward = t.forward;
		int i = 0;
		Frames(n, () =>
		{
			check();
			// The signed angle from last frame's forward to this one about the current up is atan2
			// of the cross product along up over the dot product; a turnSpeed of 60°/s gives 60 ×
			// 0.02 = 1.2° per frame.
			turns[i++] = MathF.Atan2(Vector3.Dot(Vector3.Cross(forward, t.forward), t.up), Vector3.Dot(forward, t.forward)) * Mathf.Rad2Deg;
			forward = t.forward;
		});
		return turns;
	}

	static void Place(string name, Vector3 position, Vector3 forward)
	{
		At(name).position = position;
		// Uses the position as the up hint, so the creature's up leans as close to the outward
		// direction as the given forward allows.
		At(name).rotation = Quaternion.LookRotation(forward, position);
	}

	[Fact]
	public void WalkerAlternatesStandingAndMovingOnTheGround()
	{
		Vector3 start = At("Walker").position;
		float fastest = 0;
		float[] turns = Turns("Walker", 400, () => fastest = Math.Max(fastest, Get<Rigidbody>("Walker").velocity.magnitude));
		Assert.Contains("Begin Stand False", screen.ToString());
		Assert.Contains("BeginMoveFalse", screen.ToString());
		Assert.Contains("Walker animator Walking True\n", screen.ToString());
		Assert.Contains("Walker animator Walking False\n", screen.ToString());
		Assert.Matches("Walker animator Action[12]\n", screen.ToString());
		// Top speed must stay within 0.2 of MoveSpeed's upper value 2.
		Assert.InRange(fastest, 0.5f, 2.2f);
		Assert.True((At("Walker").position - start).magnitude > 1);
		// 10.3 is the ground's radius 10 plus the walker's collider radius 0.3, so the walker is
		// still on the surface.
		Assert.InRange((At("Walker").position - At("Ground").position).magnitude, 10.25f, 10.35f);
		Assert.Equal((-1.2f, 1.2f), (MathF.Round(turns.Min(), 2), MathF.Round(turns.Max(), 2)));
	}

	[Fact]
	public void WalkerTurnsBackWhereTheGroundAheadIsBelowTheWater()
	{
		// This point is 10.3 from the ground's centre, at altitude about 10.71 where the ground's
		// altitude is about 10.41, and it faces down toward where the ground sinks under altitude
		// 10.
		Place("Walker", new Vector3(0, 4.83f, 9.56f), new Vector3(0, -1, 0.45f));
		Get<WalkingCreature>("Walker").StandingTime = Vector2.zero;
		Get<WalkingCreature>("Walker").MovingTime = new Vector2(100, 100);
		Vector3 start = At("Walker").position;
		// The ground under it must stay above 9.9 in every frame, so it may pass the altitude-10
		// line only slightly before turning back.
		float[] turns = Turns("Walker", 800, () => Assert.True(Ground(At("Walker").position) > 9.9f));
		Assert.True((At("Walker").position - start).magnitude > 1);
		Assert.Equal(1.2f, turns.Max(Math.Abs), 2);
	}

	[Fact]
	public void SwimmerMovesOnTheWaterSphere()
	{
		Vector3 start = At("Swimmer").position;
		Frames(400, () => Assert.Equal(10, At("Swimmer").position.magnitude, 3));
		Assert.True((At("Swimmer").position - start).magnitude > 1);
		string s = screen.ToString();
		// Contains on whole blocks checks the order of the printed lines, not just that each one
		// appears.
		Assert.Contains("Swimmer animator Walking True\nSwimTrail particles Play\nSplash particles Play\n", s);
		Assert.Contains("SwimTrail particles Stop\nSplash particles Play\nBegin Stand True\nSwimmer animator Walking False\n", s);
	}

	[Fact]
	public void SwimmerKeepsOffLandAndNeedsNoParticles()
	{
		// Altitude 10 at n.y = -0.5, where the ground lies at about 9.46, facing Vector3.up,
		// toward the land.
		Place("Swimmer", new Vector3(0, -5, 8.66f), Vector3.up);
		Get<SwimmingCreature>("Swimmer").StandingTime = Vector2.zero;
		Get<SwimmingCreature>("Swimmer").MovingTime = new Vector2(100, 100);
		Get<SwimmingCreature>("Swimmer").SwimTrail = null;
		Get<SwimmingCreature>("Swimmer").splash = null;
		Vector3 start = At("Swimmer").position;
		// It must never reach a spot where the ground rises above altitude 10; the largest turn,
		// 0.9°, is turnSpeed 45°/s over one 0.02 s frame.
		float[] turns = Turns("Swimmer", 600, () => Assert.True(Ground(At("Swimmer").position) <= 10));
		Assert.True((At("Swimmer").position - start).magnitude > 1);
		Assert.Equal(0.9f, turns.Max(), 2);
		// With both particle systems null the frames still complete, since an exception from a
		// frame reaches the test unwrapped, and nothing about particles is printed.
		Assert.DoesNotContain("particles", screen.ToString());
	}

	[Fact]
	public void FlyerHoldsItsAltitudeAndSpeed()
	{
		Vector3 start = At("Flyer").position;
		Frames(400, () =>
		{
			Assert.InRange(At("Flyer").position.magnitude, 19.9f, 20.1f);
			// Up must stay within about 8° (the angle whose cosine is 0.99) of the outward
			// direction; 4.21 allows 0.21 over MoveSpeed's upper value 4.
			Assert.True(Vector3.Dot(At("Flyer").up, At("Flyer").position.normalized) > 0.99f);
			Assert.True(Get<Rigidbody>("Flyer").velocity.magnitude <= 4.21f);
		});
		Assert.True((At("Flyer").position - start).magnitude > 5);
		// It starts at y = 0, so |y| > 0.5 means it left its starting plane.
		Assert.True(Math.Abs(At("Flyer").position.y) > 0.5f);
		Assert.Contains("Flyer animator Walking True\n", screen.ToString());
	}

	[Fact]
	public void ClickingACreatureShowsItsData()
	{
		Run("click Walker");
		Assert.Matches("Walker animator Action[12]\n", screen.ToString());
		DataDisplay display = Get<DataDisplay>("Display");
		// Species and creator are shown upper-cased, and the description as given.
		Assert.Equal(("PEBBLE STRIDER", "ANA", "Walks the land and turns back at the water."), (display.species.text, display.creator.text, display.info.text));
	}

	[Fact]
	public void DisplayClearsWhenTheCreatureLeavesTheView()
	{
		DataDisplay display = Get<DataDisplay>("Display");
		Run("wait 5");
		Assert.Equal("", display.species.text + display.creator.text + display.info.text);
		Run("click Swimmer");
		Run("wait 5");
		Assert.Equal("REEF GLIDER", display.species.text);
		Transform cam = At("Main Camera");
		// With the Camera's 60° fieldOfView and 16:9 aspect, a point 5 ahead is on screen only
		// within about ±5.13 to the side, so offsets 50 and -8 leave the view, and -5 ahead is
		// behind the camera.
		foreach ((float right, float ahead) in new[] { (50f, 5f), (-8f, 5f), (0f, -5f) })
		{
			// Selects the swimmer again in each round, because the round before cleared the
			// display.
			display.SetData(Get<CreatureData>("Swimmer"));
			At("Swimmer").position = cam.position + cam.right * right + cam.forward * ahead;
			Run("wait 1");
			Assert.Null(display.curData);
			Assert.Equal("", display.species.text + display.creator.text + display.info.text);
		}
	}

	[Fact]
	public void CameraTurnsZoomsAndTiltsOverTheWorld()
	{
		Transform cam = At("Main Camera");
		Run("wait 5");
		Vector3 start = cam.position;
		Run("drag 5 2 10");
		// A dot product under 0.95 means the direction from the centre turned by more than about
		// 18°.
		Assert.True(Vector3.Dot(start.normalized, cam.position.normalized) < 0.95f);
		Run("scroll 100");
		Run("wait 200");
		// 25 and 60 are the mover's minAltitude and maxAltitude; at 25 the view is tilted 30° away
		// from the centre, and at 60 it looks straight at it.
		Assert.Equal(25, cam.position.magnitude, 2);
		Assert.Equal(MathF.Cos(MathF.PI / 6), Vector3.Dot(cam.forward, -cam.position.normalized), 3);
		Color low = Get<Camera>("Main Camera").backgroundColor;
		Run("scroll -100");
		Run("wait 200");
		Assert.Equal(60, cam.position.magnitude, 2);
		Assert.Equal(1, Vector3.Dot(cam.forward, -cam.position.normalized), 3);
		Assert.NotEqual(low, Get<Camera>("Main Camera").backgroundColor);
	}

	[Fact]
	public void CameraFollowsTheSelectedCreature()
	{
		Get<WalkingCreature>("Walker").StandingTime = new Vector2(100, 100);
		Transform cam = At("Main Camera"), walker = At("Walker");
		Run("click Walker");
		Run("wait 600");
		// Camera position in the walker's own frame with the up part dropped must be 1 to 2 units
		// to the side, 0.1 to 0.5 farther from the origin, and aimed at a point 0.2 above the
		// walker along its up.
		Vector3 near = walker.InverseTransformPoint(cam.position);
		near.y = 0;
		Assert.InRange(near.magnitude, 1, 2);
		Assert.InRange(cam.position.magnitude - walker.position.magnitude, 0.1f, 0.5f);
		Assert.True(Vector3.Dot(cam.forward, (walker.position + walker.up * 0.2f - cam.position).normalized) > 0.999f);
		// A click with no object name must clear the selection: after 100 frames nothing is shown
		// and the camera is back above altitude 20.
		Run("click");
		Run("wait 100");
		Assert.Null(Get<DataDisplay>("Display").curData);
		Assert.True(cam.position.magnitude > 20);
	}

	[Fact]
	public void PlantSpawnerPlacesEachPatchOnceOnLand()
	{
		Transform plants = At("Plants");
		Run("wait 2");
		int first = plants.childCount;
		Assert.False(Get<PlantSpawner>("Plants").GO);
		Run("set Plants GO true");
		Run("wait 2");
		Vector3[] spots = Engine.objects.Where(o => o.transform.parent == plants).Select(o => o.transform.position).ToArray();
		Assert.InRange(first, 1, 4);
		Assert.InRange(spots.Length - first, 1, 5);
		Assert.All(spots, p => Assert.True(p.magnitude > 10));
		// Distinct uses the struct's default field-by-field Equals, not the 1e-5 tolerance of ==,
		// so only exactly equal positions count as duplicates.
		Assert.Equal(spots.Length, spots.Distinct().Count());
		Assert.All(Engine.objects.Where(o => o.transform.parent == plants), o => Assert.InRange(o.transform.localScale.x, 0.9f, 1.1f));
	}

	[Fact]
	public void PlantPlacerSetsAPlantOnTheGroundFacingTheCentre()
	{
		GameObject prefab = Get<PlantSpawner>("Plants").plant;
		// Instantiate registers each copy in Engine.objects, so the copies run in the next frame
		// though the template does not.
		Transform plant = UnityEngine.Object.Instantiate(prefab, new Vector3(3, 14, 2), Quaternion.identity).transform;
		Transform far = UnityEngine.Object.Instantiate(prefab, new Vector3(9, 42, 6), Quaternion.identity).transform;
		// The walker is still at (0, 11.3, 0), so this copy starts at (0, 13.56, 0), right above
		// it.
		Transform overWalker = UnityEngine.Object.Instantiate(prefab, At("Walker").position * 1.2f, Quaternion.identity).transform;
		Run("wait 1");
		// A distance of 10 from the ground's centre is its surface, for the near copy, the far one
		// (altitude about 43.4) and the one over the walker alike.
		Assert.All(new[] { plant, far, overWalker }, p => Assert.Equal(10, (p.position - At("Ground").position).magnitude, 3));
		Assert.Equal(1, Vector3.Dot(plant.forward, -plant.position.normalized), 4);
		// Resetting the rotation checks that a later frame restores the facing too, not only the
		// first one.
		plant.rotation = Quaternion.identity;
		Run("wait 1");
		Assert.Equal(1, Vector3.Dot(plant.forward, -plant.position.normalized), 4);
	}

	[Fact]
	public void SunTurnsAndTheSkyFollows()
	{
		Transform sun = At("Sun");
		Run("wait 1");
		Vector3 up = sun.up, forward = sun.forward;
		Color sky = Get<Camera>("Main Camera").backgroundColor;
		// 450 frames of 0.02 s are 9 s; at rotationSpeed 10 the test expects 90° about the sun's
		// up, so up stays put and the new forward is square to the old one.
		Run("wait 450");
		Assert.Equal(0, (sun.up - up).magnitude, 4);
		Assert.Equal(0, Vector3.Dot(sun.forward, forward), 3);
		Assert.NotEqual(sky, Get<Camera>("Main Camera").backgroundColor);
	}

	[Fact]
	public void PropellerSpinsFiveTurnsASecond()
	{
		Run("wait 3");
		// Five turns a second is 1800°/s, or 36° per 0.02 s frame, so 108° after three frames.
		Assert.Equal(new Vector3(0, 0, 108), At("Propeller").localEulerAngles);
	}

	[Fact]
	public void FresnelFactorReachesTheMaterial()
	{
		Material material = Get<Renderer>("Water").material;
		Run("wait 1");
		Assert.Equal(1, material.GetFloat("fresnelFactor"));
		Run("set Water fresnelFactor 2");
		Run("wait 1");
		Assert.Equal(2, material.GetFloat("fresnelFactor"));
		// With realTimeUpdate off, the later value 3 must not reach the material, which keeps 2.
		Run("set Water realTimeUpdate false");
		Run("set Water fresnelFactor 3");
		Run("wait 1");
		Assert.Equal(2, material.GetFloat("fresnelFactor"));
	}

	[Fact]
	public void GlobalConstantsAndGizmos()
	{
		Run("wait 1");
		Assert.Equal((10f, 20f), (GlobalConst.WATERALT, GlobalConst.SKYALT));
		Run("gizmos");
		string s = screen.ToString();
		Assert.Contains("at (0.00, 0.00, 0.00) radius 10.00 RGBA(0.000, 0.000, 1.000, 1.000)", s);
		Assert.Contains("at (0.00, 0.00, 0.00) radius 20.00 RGBA(1.000, 1.000, 1.000, 1.000)", s);
		// Counts the occurrences of the text: the pieces after the split, minus one.
		Assert.Equal(4, s.Split("radius 0.10").Length - 1);
		// (0, 11, 0) is the top of the ground sphere: its centre (0, 1, 0) plus its radius 10.
		Assert.Contains("at (0.00, 11.00, 0.00) radius 0.10", s);
	}
}
