// Stand-in for the Unity engine's objects and components (not the engine).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		public static T FindObjectOfType<T>() where T : Component => Engine.objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = original.Copy();
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public class GameObject : Object
	{
		public string name;
		public int layer;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

		public T AddComponent<T>() where T : Component, new()
		{
			// Unity calls Awake during AddComponent; here Awake waits for the next Engine.Frame,
			// which comes after any fields set just after this call.
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		internal GameObject Copy()
		{
			GameObject copy = new GameObject(name) { layer = layer };
			foreach (Component c in components.Skip(1))
			{
				copy.components.Add(c.CopyTo(copy));
			}
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Transform child in transform.children)
			{
				child.gameObject.Copy().transform.SetParent(copy.transform, false);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		public T GetComponentInChildren<T>()
		{
			T c = GetComponent<T>();
			return c != null ? c : transform.children.Select(t => t.GetComponentInChildren<T>()).FirstOrDefault(x => x != null);
		}

		internal virtual Component CopyTo(GameObject owner)
		{
			// A shallow copy: references to the original's objects stay as they are, while Unity's
			// Instantiate remaps them to the copy.
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			return c;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, started;

		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { routine = routine };
			Engine.routines.Add(c);
			Engine.Step(c);
			return c;
		}

		internal override Component CopyTo(GameObject owner)
		{
			MonoBehaviour c = (MonoBehaviour)base.CopyTo(owner);
			c.awake = c.started = false;
			return c;
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal float due;
		internal bool endOfFrame;
	}

	public class WaitForEndOfFrame
	{
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class ExecuteInEditModeAttribute : System.Attribute
	{
	}
}
