// Stand-in for the Unity engine's player loop, time, input and output (not the engine): a frame is
// 0.02 s with one physics step, and what a screen would show is printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static int frame;
		static GameObject pressed;

		public static void Load()
		{
			objects.Clear();
			invokes.Clear();
			routines.Clear();
			frame = 0;
			pressed = Input.pointed = null;
			Input.button = false;
			Input.Read();
		}

		public static void Frame()
		{
			Input.Read();
			List<MonoBehaviour> all = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in all.Where(b => !b.awake))
			{
				b.awake = true;
				Send(b, "Awake");
			}
			foreach (MonoBehaviour b in all.Where(b => !b.started))
			{
				b.started = true;
				Send(b, "Start");
			}
			Send(all, "FixedUpdate");
			Physics.Step();
			// Sends OnMouseDown to Input.pointed whether or not it has a collider; Unity sends it
			// only to a collider under the pointer.
			if (Input.GetKeyDown(KeyCode.Mouse0) && Input.pointed != null)
			{
				pressed = Input.pointed;
				Send(pressed.components, "OnMouseDown");
			}
			if (Input.up && pressed != null)
			{
				Send(pressed.components, "OnMouseUp");
				pressed = null;
			}
			Send(all, "Update");
			foreach (var i in invokes.Where(i => i.due <= Time.time).ToList())
			{
				invokes.Remove(i);
				Send(i.target, i.method);
			}
			routines.Where(c => !c.endOfFrame && c.due <= Time.time).ToList().ForEach(Step);
			Send(all, "LateUpdate");
			routines.Where(c => c.endOfFrame).ToList().ForEach(Step);
			frame++;
		}

		public static void DrawGizmos()
		{
			foreach (GameObject o in objects.ToList())
			{
				foreach (Component c in o.components)
				{
					Gizmos.color = Color.white;
					Send(c, "OnDrawGizmos");
				}
			}
		}

		internal static void Step(Coroutine c)
		{
			if (!c.routine.MoveNext())
			{
				routines.Remove(c);
				return;
			}
			c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
			c.due = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime / 2);
		}

		static void Send(IEnumerable<Component> components, string message)
		{
			foreach (Component c in components.ToList())
			{
				Send(c, message);
			}
		}

		static void Send(Component c, string message)
		{
			MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public static class Time
	{
		public static float deltaTime => 0.02f;
		public static float time => Engine.frame * deltaTime;
	}

	public enum KeyCode
	{
		Mouse0 = 323
	}

	public static class Input
	{
		// Set by the start for each frame: the left button, the mouse's movement and wheel, and the object under the pointer.
		public static bool button;
		public static Vector2 mouseDelta;
		public static float scrollDelta;
		public static GameObject pointed;
		static bool held, down;
		internal static bool up;

		internal static void Read()
		{
			down = button && !held;
			up = !button && held;
			held = button;
		}

		public static bool GetKey(KeyCode key) => key == KeyCode.Mouse0 && button;
		public static bool GetKeyDown(KeyCode key) => key == KeyCode.Mouse0 && down;
		/// <summary>
		/// Returns the raw delta, and 0 for any other name; Unity scales mouse axes by their
		/// sensitivity and throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseDelta.x : axisName == "Mouse Y" ? mouseDelta.y : axisName == "Mouse ScrollWheel" ? scrollDelta : 0;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawWireSphere(Vector3 center, float radius) => Console.WriteLine(FormattableString.Invariant($"gizmo wire sphere at {center} radius {radius:F2} {color}"));
	}
}
