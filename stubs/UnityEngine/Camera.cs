// Stand-in for Unity's UnityEngine.Camera (no Unity here): draws nothing; a screen point becomes a ray along z from the camera's position offset by (x, y).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Ray(new Vector3(p.x + position.x, p.y + position.y, p.z));
		}
	}
}
