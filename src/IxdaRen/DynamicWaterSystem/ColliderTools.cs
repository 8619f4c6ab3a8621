/*
 * Tests a world point against a collider, either for being inside it or for lying near its
 * surface, using bounds and Collider.Raycast. The inside test picks its method by collider kind
 * and hands non-convex meshes to IsPointInsideMeshCollider. IsPointAtColliderEdge is separate and
 * shrinks its tolerance first.
 */
using UnityEngine;

namespace IxdaRen.DynamicWaterSystem {
	public static class ColliderTools {
		public static bool IsPointInsideCollider(Collider collider, Vector3 point) {
			RaycastHit unused;

			if (collider is TerrainCollider) {
				// For a terrain, the point counts as inside when a ray straight up meets the
				// terrain within the bounds height, so a point below the surface is inside.
				if (!collider.Raycast(new Ray(point, Vector3.up), out unused, collider.bounds.size.y))
					return false;
			}
			else if (collider is MeshCollider && !((MeshCollider) collider).convex) {
				if (!IsPointInsideMeshCollider(collider, point))
					return false;
			}
			else {
				Vector3 fromTo = collider.bounds.center - point;
				float distance = fromTo.magnitude;

				// A point outside a convex shape reaches the surface before it reaches the bounds
				// center, so a hit means outside. Points within 0.01 of the center are taken as
				// inside.
				if (distance > 0.01f && collider.Raycast(new Ray(point, fromTo.normalized), out unused, distance))
					return false;
			}

			return true;
		}

		public static bool IsPointInsideMeshCollider(Collider collider, Vector3 point) {
			RaycastHit unused;
			Vector3[] directions = {Vector3.up, Vector3.down, Vector3.left, Vector3.right, Vector3.forward, Vector3.back};

			foreach (Vector3 direction in directions) {
				// Each ray starts 1000 units away and ends at the point, so the mesh must be
				// struck before the point in all six directions; a single miss means outside.
				if (!collider.Raycast(new Ray(point - direction*1000, direction), out unused, 1000))
					return false;
			}

			return true;
		}

		public static bool IsPointAtColliderEdge(Collider collider, Vector3 point, float tolerance) {
			// Raycasting from a tri-cube part vertex that lies on cube surface produces a wrong result.
			// By reducing the precision we add safety margin for such situations.
			tolerance = tolerance*0.71f;

			RaycastHit unused;
			Vector3 fromTo = collider.bounds.center - point;
			Vector3 fromToNormal = fromTo.normalized;
			bool isAtColliderEdge = fromTo != Vector3.zero &&
			                        collider.Raycast(new Ray(point - fromToNormal*tolerance, fromToNormal), out unused, tolerance);

			return isAtColliderEdge;
		}
	}
}
