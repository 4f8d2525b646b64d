// Stand-in for the Unity engine: a ray test against axis-aligned box colliders, nothing more.
using System;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y + direction.z * direction.z);
			if (length == 0) return false;
			Vector3 d = direction * (1f / length);
			bool found = false;
			foreach (GameObject gameObject in Player.scene)
			{
				if ((layerMask & (1 << gameObject.layer)) == 0) continue;
				foreach (Component component in gameObject.components)
				{
					// Only enabled BoxColliders are tested here; Unity's Raycast also hits sphere,
					// capsule, mesh and other collider shapes.
					BoxCollider box = component as BoxCollider;
					if (box == null || !box.enabled) continue;
					Vector3 half = box.size * 0.5f;
					Vector3 min = gameObject.transform.position - half;
					Vector3 max = gameObject.transform.position + half;
					bool inside = origin.x >= min.x && origin.x <= max.x && origin.y >= min.y && origin.y <= max.y
						&& origin.z >= min.z && origin.z <= max.z;
					if (inside) continue;
					float near = 0, far = float.MaxValue;
					if (!Slab(origin.x, d.x, min.x, max.x, ref near, ref far)) continue;
					if (!Slab(origin.y, d.y, min.y, max.y, ref near, ref far)) continue;
					if (!Slab(origin.z, d.z, min.z, max.z, ref near, ref far)) continue;
					if (near > maxDistance || (found && near >= hitInfo.distance)) continue;
					hitInfo.distance = near;
					hitInfo.collider = box;
					found = true;
				}
			}
			return found;
		}

		// Narrows the ray's [near, far] span to the part inside the box on one axis.
		static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
		{
			if (direction == 0) return origin >= min && origin <= max;
			float t1 = (min - origin) / direction;
			float t2 = (max - origin) / direction;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}
	}
}
