// Stand-in for UnityEngine.Physics, colliders and Rigidbody: there is no geometry; a raycast hits the collider of
// the object under the pointer (PlayerInput.pointerTarget, or its nearest parent with a collider) when that
// object's layer is in the mask and the collider is enabled and active. Bodies are not simulated.
using UnityEngine.StandIn;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1f, 1f, 1f);
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;

		public void AddForce(Vector3 _force)
		{
		}
	}

	public static class Physics
	{
		public static bool Raycast(Ray _ray, out RaycastHit _hitInfo, float _maxDistance, int _layerMask)
		{
			_hitInfo = default(RaycastHit);
			Transform target = PlayerInput.pointerTarget != null ? PlayerInput.pointerTarget.transform : null;
			while (target != null && target.GetComponent<Collider>() == null)
			{
				target = target.parent;
			}
			if (target == null)
			{
				return false;
			}
			Collider collider = target.GetComponent<Collider>();
			if ((_layerMask & (1 << collider.gameObject.layer)) == 0 || !collider.enabled || !collider.gameObject.activeInHierarchy)
			{
				return false;
			}
			_hitInfo.collider = collider;
			_hitInfo.point = collider.transform.position;
			return true;
		}
	}
}
