/*
 * Stand-in for the Unity engine, not Unity itself: the camera's ray through a screen pixel and a
 * ray cast against the box colliders of the scene, each box the size of its object's scale.
 */
namespace UnityEngine {

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit {
		public Vector3 point, normal;
		public Transform transform;
	}

	public class Camera : Component {
		// The active camera tagged MainCamera.
		public static Camera main {
			get {
				GameObject[] cameras = GameObject.FindGameObjectsWithTag("MainCamera");
				return cameras.Length == 0 ? null : cameras[0].GetComponent<Camera>();
			}
		}

		// Screen pixels with the origin at the bottom left; a vertical field of view of 60 degrees.
		public Ray ScreenPointToRay(Vector3 position) {
			float h = Mathf.Tan(30 * Mathf.Deg2Rad);
			Vector3 view = new Vector3((position.x / Screen.width * 2 - 1) * h * Screen.width / Screen.height, (position.y / Screen.height * 2 - 1) * h, 1);
			return new Ray(transform.position, transform.rotation * view);
		}
	}

	public static class Physics {
		// The nearest box in front of the ray, entered from outside, within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			foreach (GameObject g in frameLoop.scene) {
				if (!g.active || g.GetComponent<BoxCollider>() == null) continue;
				Transform t = g.transform;
				Quaternion toLocal = Quaternion.Inverse(t.rotation);
				Vector3 o = toLocal * (ray.origin - t.position), d = toLocal * ray.direction;
				float enter = float.NegativeInfinity, leave = float.PositiveInfinity;
				Vector3 normal = new Vector3();
				for (int i = 0; i < 3; i++) {
					float half = t.localScale[i] / 2;
					if (d[i] == 0) {
						if (Mathf.Abs(o[i]) > half) leave = -1;
						continue;
					}
					float a = (-half - o[i]) / d[i], b = (half - o[i]) / d[i];
					if (a > b) { float s = a; a = b; b = s; }
					if (a > enter) {
						enter = a;
						normal = new Vector3(i == 0 ? -d.x : 0, i == 1 ? -d.y : 0, i == 2 ? -d.z : 0).normalized;
					}
					if (b < leave) leave = b;
				}
				if (enter > leave || enter < 0 || enter >= nearest) continue;
				nearest = enter;
				hitInfo.point = ray.origin + ray.direction * enter;
				hitInfo.normal = t.rotation * normal;
				hitInfo.transform = t;
			}
			return hitInfo.transform != null;
		}
	}
}
