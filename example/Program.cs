// The start: loads the world's scene on the engine stand-in and plays it with the commands read from
// standard input, printing the screen after each one.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds one fixed scene and drives it by text commands; Load must run before Run or Print,
/// because both look objects up by the names Load gives them.
/// </summary>
public static class Program
{
	static readonly string[] creatures = { "Walker", "Swimmer", "Flyer" };

	public static void Main()
	{
		Load();
		string line;
		// ReadLine gives null at the end of input, which ends the loop; every line is followed by
		// a printout, even a line that only prints the usage.
		while ((line = Console.ReadLine()) != null)
		{
			Run(line);
			Print();
		}
	}

	public static void Load()
	{
		Engine.Load();
		// Names layer 8 so that NameToLayer or GetMask with "Ground" finds it; with the ground on
		// that layer, a Physics.Raycast masked to it hits the ground's collider but not the
		// walker's, which stays on layer 0.
		LayerMask.layers[8] = "Ground";
		// Centred one unit above the origin, so the ground's surface is at altitude 11 straight up
		// and 9 straight down, and it crosses altitude 10 just above the equator.
		GameObject ground = Make("Ground", new Vector3(0, 1, 0));
		ground.layer = 8;
		ground.AddComponent<SphereCollider>().radius = 10;

		GlobalConst world = Make("World", Vector3.zero).AddComponent<GlobalConst>();
		world.water = 10;
		world.sky = 20;
		GameObject water = Make("Water", Vector3.zero);
		water.AddComponent<Renderer>();
		water.AddComponent<SimpleFresnel>();

		GameObject sun = Make("Sun", Vector3.zero);
		sun.transform.Rotate(new Vector3(30, 0, 0));
		sun.AddComponent<Light>();
		sun.AddComponent<SunController>().rotationSpeed = 10;

		// Altitude sqrt(10² + 40²) ≈ 41.23, within the 25 to 60 given to the mover below.
		GameObject cam = Make("Main Camera", new Vector3(0, 10, -40));
		cam.AddComponent<Camera>();
		WorldCameraMover mover = cam.AddComponent<WorldCameraMover>();
		mover.minAltitude = 25;
		mover.maxAltitude = 60;
		mover.minXOff = -30;
		mover.maxXOff = 0;
		mover.SkyColor = new Gradient { colorKeys = new[] { new GradientColorKey(new Color(0.02f, 0.02f, 0.1f), 0), new GradientColorKey(new Color(0.5f, 0.8f, 1), 1) } };
		mover.SpaceColor = new Gradient { colorKeys = new[] { new GradientColorKey(new Color(0, 0, 0), 0), new GradientColorKey(new Color(0.1f, 0.1f, 0.3f), 1) } };
		mover.CamSideViewCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

		DataDisplay display = Make("Display", Vector3.zero).AddComponent<DataDisplay>();
		display.species = Make("Species", Vector3.zero).AddComponent<Text>();
		display.creator = Make("Creator", Vector3.zero).AddComponent<Text>();
		display.info = Make("Info", Vector3.zero).AddComponent<Text>();

		// 11.3 above the origin is 10.3 from the ground's centre: the ground's radius 10 plus the
		// walker's collider radius 0.3, so it starts resting on the surface.
		GameObject walker = Creature("Walker", new Vector3(0, 11.3f, 0), "Pebble strider", "Ana", "Walks the land and turns back at the water.");
		walker.AddComponent<SphereCollider>().radius = 0.3f;
		walker.GetComponent<CreatureData>().minDistance = 1;
		walker.GetComponent<CreatureData>().maxDistance = 2;
		WalkingCreature walking = walker.AddComponent<WalkingCreature>();
		walking.MovingActions = 2;
		walking.StandingActions = 1;
		walking.StandingTime = new Vector2(1, 2);
		walking.MovingTime = new Vector2(2, 3);
		walking.turnSpeed = 60;

		// Altitude 10 straight down, where the ground's surface is at 9; it has no collider of its
		// own, so its Rigidbody step never pushes it against the ground.
		GameObject swimmer = Creature("Swimmer", new Vector3(0, -10, 0), "Reef glider", "Ben", "Swims the sea and keeps off the land.");
		SwimmingCreature swimming = swimmer.AddComponent<SwimmingCreature>();
		swimming.anim = swimmer.GetComponent<Animator>();
		swimming.SwimTrail = Child(swimmer, "SwimTrail").AddComponent<ParticleSystem>();
		swimming.splash = Child(swimmer, "Splash").AddComponent<ParticleSystem>();
		swimming.swimDepth = 10;
		swimming.MovingActions = 1;
		swimming.StandingActions = 1;
		swimming.StandingTime = new Vector2(1, 2);
		swimming.MovingTime = new Vector2(2, 3);
		swimming.turnSpeed = 45;

		GameObject flyer = Creature("Flyer", new Vector3(20, 0, 0), "Cloud hopper", "Cy", "Flies high over land and sea.");
		flyer.GetComponent<CreatureData>().MoveSpeed = new Vector2(2, 4);
		FlyingCreature flying = flyer.AddComponent<FlyingCreature>();
		flying.movingActions = 1;
		flying.stillActions = 1;
		flying.StandingTime = new Vector2(1, 2);
		flying.MovingTime = new Vector2(2, 3);
		flying.turnSpeed = 30;
		flying.flightAltitude = 20;
		Child(flyer, "Propeller").AddComponent<Propeller>();

		// Used only as a template: once removed from Engine.objects it gets no frames and Find
		// cannot see it, while each copy made by Object.Instantiate is registered again and runs.
		GameObject plant = new GameObject("Plant");
		plant.AddComponent<PlantPlacer>();
		Engine.objects.Remove(plant);
		PlantSpawner spawner = Make("Plants", Vector3.zero).AddComponent<PlantSpawner>();
		spawner.patches = 5;
		spawner.minAltitude = 10;
		spawner.plant = plant;
		spawner.GO = true;
	}

	static GameObject Make(string name, Vector3 position)
	{
		GameObject o = new GameObject(name);
		o.transform.position = position;
		return o;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject o = new GameObject(name);
		// worldPositionStays false keeps the new object's zero local pose, so it sits at the
		// parent's origin and follows it.
		o.transform.SetParent(parent.transform, false);
		return o;
	}

	static GameObject Creature(string name, Vector3 position, string species, string creator, string description)
	{
		GameObject o = Make(name, position);
		o.AddComponent<Rigidbody>();
		o.AddComponent<Animator>();
		CreatureData data = o.AddComponent<CreatureData>();
		data.CreatureName = species;
		data.CreatorName = creator;
		data.Description = description;
		data.MoveSpeed = new Vector2(1, 2);
		return o;
	}

	public static void Run(string command)
	{
		// The split gives at most four words, so a set value keeps any spaces; empty entries drop
		// repeated spaces, and a blank line gives no words and so the usage line.
		string[] w = command.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
		switch (w.Length > 0 ? w[0] : "")
		{
			case "wait":
				Frames(int.Parse(w[1]));
				break;
			case "drag":
				// Button and delta hold for all N frames; the release shows as Input.up only in
				// the first frame of the next command.
				Input.button = true;
				Input.mouseDelta = new Vector2(Number(w[1]), Number(w[2]));
				Frames(int.Parse(w[3]));
				Input.button = false;
				Input.mouseDelta = Vector2.zero;
				break;
			case "scroll":
				Input.scrollDelta = Number(w[1]);
				Frames(1);
				Input.scrollDelta = 0;
				break;
			// Takes two frames: the first gives the press edge and sends OnMouseDown to the named
			// object, the second gives the release and OnMouseUp; with no name, only the button
			// edges happen.
			case "click":
				Input.pointed = w.Length > 1 ? GameObject.Find(w[1]) : null;
				Input.button = true;
				Frames(1);
				Input.button = false;
				Frames(1);
				Input.pointed = null;
				break;
			case "set":
				// Each MonoBehaviour on the object that has a public instance field of that name
				// gets the value, converted to the field's type with the invariant culture, so
				// "true" sets a bool and "2.5" a float; components without the field are skipped.
				foreach (MonoBehaviour c in GameObject.Find(w[1]).GetComponents<MonoBehaviour>())
				{
					FieldInfo f = c.GetType().GetField(w[2]);
					f?.SetValue(c, Convert.ChangeType(w[3], f.FieldType, CultureInfo.InvariantCulture));
				}
				break;
			case "gizmos":
				Engine.DrawGizmos();
				break;
			default:
				Console.WriteLine("commands: wait N, drag DX DY N, scroll D, click [NAME], set NAME FIELD VALUE, gizmos");
				break;
		}
	}

	/// <summary>
	/// Invariant culture, so "0.5" parses the same under any locale.
	/// </summary>
	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Engine.Frame();
		}
	}

	static void Print()
	{
		Camera cam = Camera.main;
		DataDisplay display = GameObject.Find("Display").GetComponent<DataDisplay>();
		// Altitude is the distance from the origin; Invariant keeps a decimal point in these
		// numbers whatever the culture.
		Console.WriteLine(FormattableString.Invariant($"== time {Time.time:F2}s, camera at {cam.transform.position} altitude {cam.transform.position.magnitude:F2}, background {cam.backgroundColor}"));
		Console.WriteLine($"   display: {display.species.text} | {display.creator.text} | {display.info.text}");
		foreach (string name in creatures)
		{
			Vector3 p = GameObject.Find(name).transform.position;
			Console.WriteLine(FormattableString.Invariant($"   {name} at {p} altitude {p.magnitude:F2}"));
		}
		Console.WriteLine(FormattableString.Invariant($"   propeller at {GameObject.Find("Propeller").transform.localEulerAngles.z:F0} degrees, plants {GameObject.Find("Plants").transform.childCount}"));
	}
}
