// Stand-in for the Unity engine's physics (not the engine): rigidbodies and sphere colliders, no gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezeRotation = 112
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		public bool useGravity = true;
		/// <summary>
		/// Never read here; Unity freezes the listed axes.
		/// </summary>
		public RigidbodyConstraints constraints;
		Vector3 force;

		public Quaternion rotation => transform.rotation;
		public void AddForce(Vector3 f) => force += f;
		/// <summary>
		/// Moves at once; Unity's MovePosition moves the body during the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) => transform.position = position;
		public void MoveRotation(Quaternion rot) => transform.rotation = rot;

		internal void Step(float dt)
		{
			velocity += force / mass * dt;
			force = Vector3.zero;
			transform.position += velocity * dt;
			SphereCollider own = GetComponent<SphereCollider>();
			if (own == null)
			{
				return;
			}
			foreach (SphereCollider s in Physics.Colliders().Where(s => s.GetComponent<Rigidbody>() == null))
			{
				Vector3 n = transform.position - s.transform.position;
				float depth = own.radius + s.radius - n.magnitude;
				if (depth > 0)
				{
					n = n.normalized;
					transform.position += n * depth;
					float into = MathF.Min(0, Vector3.Dot(velocity, n));
					Vector3 slide = velocity - n * into;
					velocity = slide.normalized * MathF.Max(0, slide.magnitude + 0.6f * into);
				}
			}
		}
	}

	public class SphereCollider : Component
	{
		public float radius = 0.5f;
	}

	public struct RaycastHit
	{
		public Vector3 point;
	}

	public static class LayerMask
	{
		public static readonly string[] layers = "Default,TransparentFX,Ignore Raycast,,Water,UI".Split(',').Concat(new string[26]).ToArray();
		public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
		public static int GetMask(params string[] layerNames) => layerNames.Sum(n => 1 << NameToLayer(n));
	}

	public static class Physics
	{
		internal static IEnumerable<SphereCollider> Colliders() => Engine.objects.SelectMany(o => o.components.OfType<SphereCollider>());

		internal static void Step()
		{
			Engine.objects.Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null).ToList().ForEach(r => r.Step(Time.deltaTime));
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = ~0)
		{
			hitInfo = default;
			Vector3 d = direction.normalized;
			foreach (SphereCollider s in Colliders().Where(s => (layerMask & 1 << s.gameObject.layer) != 0))
			{
				Vector3 oc = origin - s.transform.position;
				float b = Vector3.Dot(oc, d), c = Vector3.Dot(oc, oc) - s.radius * s.radius;
				float t = -b - MathF.Sqrt(b * b - c);
				if (c > 0 && t >= 0 && t <= maxDistance)
				{
					maxDistance = t;
					hitInfo.point = origin + d * t;
				}
			}
			return hitInfo.point != Vector3.zero;
		}
	}
}
