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

	// A velocity set by code lasts for the frame it was set in, then the body is at rest. The one motion simulated is
	// gravity: a body using it, with its height not frozen, falls straight down onto the scene's "Ground" (its height).
	public sealed class Rigidbody : Component
	{
		Vector3 m_Velocity;
		int m_VelocityFrame;
		float m_FallSpeed;

		internal void Fall()
		{
			GameObject ground = useGravity && (constraints & RigidbodyConstraints.FreezePositionY) == 0 && gameObject.activeInHierarchy ? GameObject.Find("Ground") : null;
			float floor = ground != null ? ground.transform.position.y : 0f;
			Vector3 p = transform.position;
			if (ground == null || p.y <= floor)
			{
				m_FallSpeed = 0f;
				return;
			}
			m_FallSpeed += 9.81f * Time.deltaTime;
			p.y = Math.Max(floor, p.y - m_FallSpeed * Time.deltaTime);
			transform.position = p;
			if (p.y > floor)
				velocity = Vector3.down * m_FallSpeed;
		}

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
