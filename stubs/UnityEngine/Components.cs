// Stand-in for the Unity engine's camera, light, animation, particles, rendering and UI (not the
// engine): what they would show is printed.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Component
	{
		/// <summary>
		/// Gives the first Camera found on any object; Unity's Camera.main gives the first enabled
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main => FindObjectOfType<Camera>();
		public Color backgroundColor;
		public float fieldOfView = 60, aspect = 16f / 9;

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = transform.InverseTransformPoint(position);
			float h = 2 * MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2) * p.z;
			return new Vector3(0.5f + p.x / (h * aspect), 0.5f + p.y / h, p.z);
		}
	}

	public class Light : Component
	{
	}

	public class Animator : Component
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetTrigger(string name) => Console.WriteLine($"{gameObject.name} animator {name}");

		public void SetBool(string name, bool value)
		{
			if (bools.GetValueOrDefault(name) != value)
			{
				bools[name] = value;
				Console.WriteLine($"{gameObject.name} animator {name} {value}");
			}
		}
	}

	public class ParticleSystem : Component
	{
		public void Play() => Console.WriteLine($"{name} particles Play");
		public void Stop() => Console.WriteLine($"{name} particles Stop");
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class Material
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public void SetFloat(string name, float value) => floats[name] = value;
		public float GetFloat(string name) => floats.GetValueOrDefault(name);
	}

	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public class Gradient
	{
		public GradientColorKey[] colorKeys;

		public Color Evaluate(float time)
		{
			// Uses the colour keys only; Unity's Gradient also blends alpha keys, which this stub
			// lacks.
			int i = Array.FindIndex(colorKeys, 1, colorKeys.Length - 1, k => k.time >= time);
			i = i < 0 ? colorKeys.Length - 1 : i;
			GradientColorKey a = colorKeys[i - 1], b = colorKeys[i];
			return Color.Lerp(a.color, b.color, Mathf.InverseLerp(a.time, b.time, time));
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public float Evaluate(float time)
		{
			int i = Array.FindIndex(keys, 1, keys.Length - 1, k => k.time >= time);
			i = i < 0 ? keys.Length - 1 : i;
			return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}
}
