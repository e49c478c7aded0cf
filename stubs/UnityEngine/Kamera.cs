// Plain stand-in for Unity's engine (orthographic Camera, Ray, Physics.Raycast along the camera's forward on BoxColliders): only what the game's scripts and example/ call.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// Always orthographic and unrotated here; Unity cameras can be perspective and rotated.
		/// </summary>
		public float orthographicSize = 5;

		float PolaSirine => orthographicSize * Screen.width / Screen.height;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 k = transform.position;
			return new Vector3(k.x + (position.x / Screen.width * 2 - 1) * PolaSirine,
			                   k.y + (position.y / Screen.height * 2 - 1) * orthographicSize,
			                   k.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 k = transform.position;
			return new Vector3(((position.x - k.x) / PolaSirine + 1) / 2 * Screen.width,
			                   ((position.y - k.y) / orthographicSize + 1) / 2 * Screen.height,
			                   position.z - k.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			// The ray has only an origin, and Physics.Raycast treats it as pointing along +z;
			// Unity's Ray also carries a direction.
			return new Ray { origin = ScreenToWorldPoint(position) };
		}
	}

	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public class BoxCollider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float najbliza = float.MaxValue;
			foreach (GameObject g in GameObject.scena)
			{
				BoxCollider kutija = g.GetComponent<BoxCollider>();
				if (kutija != null && g.activeInHierarchy)
				{
					Vector3 c = g.transform.position;
					float daljina = c.z - kutija.size.z / 2 - ray.origin.z;
					if (Mathf.Abs(ray.origin.x - c.x) <= kutija.size.x / 2 && Mathf.Abs(ray.origin.y - c.y) <= kutija.size.y / 2
					    && daljina <= maxDistance && daljina + kutija.size.z >= 0 && daljina < najbliza)
					{
						najbliza = daljina;
						hitInfo.transform = g.transform;
					}
				}
			}
			return hitInfo.transform != null;
		}
	}
}
