// Stand-in for the engine's (Unity's) physics, animation and effect components, as plain data.
// There is no physics world: Raycast finds nothing, and contacts are delivered by the caller
// (Engine.Touch and the like) as the physics engine would report them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public class MeshCollider : Collider
	{
	}

	public struct JointSpring
	{
		public float spring;
		public float damper;
	}

	public class WheelCollider : Collider
	{
		public JointSpring suspensionSpring;
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public float drag;
		public float mass = 1;
		public RigidbodyInterpolation interpolation;
		public Vector3 velocity = Vector3.zero;

		/// <summary>Changes the velocity at once (no torque is kept: there is no physics world).</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			if (isKinematic) return;
			float scale = mode == ForceMode.VelocityChange ? 1 : mode == ForceMode.Impulse ? 1 / mass : Time.deltaTime / (mode == ForceMode.Force ? mass : 1);
			velocity = velocity + force * scale;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Transform transform;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
		}
	}

	public static class LayerMask
	{
		private static readonly List<string> sLayers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Obstacle", "CarBody" };

		public static int NameToLayer(string layerName) { return sLayers.IndexOf(layerName); }

		public static int GetMask(params string[] layerNames)
		{
			int mask = 0;
			foreach (string n in layerNames) if (NameToLayer(n) >= 0) mask |= 1 << NameToLayer(n);
			return mask;
		}
	}

	/// <summary>Records the triggers set on it, the newest last.</summary>
	public class Animator : Behaviour
	{
		public List<string> triggers = new List<string>();

		public void SetTrigger(string name) { triggers.Add(name); }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play(bool withChildren) { isPlaying = true; }

		public void Stop(bool withChildren) { isPlaying = false; }
	}

	public class Camera : Behaviour
	{
	}
}
