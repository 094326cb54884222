// Stands in for the Unity engine's colliders, Rigidbody and Collision (no simulation).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public sealed class SphereCollider : Collider
	{
		public float radius { get; set; } = 0.5f;
	}

	public sealed class MeshCollider : Collider
	{
	}

	public class Collider2D : Behaviour
	{
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezePosition = 14,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	// Nothing moves a body: a velocity set by code lasts for the frame it was set in, then the body is at rest.
	public sealed class Rigidbody : Component
	{
		Vector3 m_Velocity;
		int m_VelocityFrame;

		public Vector3 velocity
		{
			get { return m_VelocityFrame == Time.frameCount ? m_Velocity : Vector3.zero; }
			set { m_Velocity = value; m_VelocityFrame = Time.frameCount; }
		}

		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public RigidbodyConstraints constraints { get; set; }

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}
}
