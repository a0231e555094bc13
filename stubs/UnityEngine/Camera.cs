// Stand-in for UnityEngine.Camera: orthographic screen/world maths, no rendering.
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public sealed class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public Color backgroundColor;
		public int cullingMask = -1;
		public float depth;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
		public RenderTexture targetTexture;

		public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }
		public static Camera[] allCameras
		{
			get { return FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); }
		}

		private float PixelsPerUnit { get { return Screen.height / (2f * orthographicSize); } }

		/// <summary>
		/// Ignores the orthographic flag and the camera's rotation, so every camera maps like an
		/// unrotated orthographic one, unlike Unity, which applies both.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3(eye.x + (position.x - Screen.width / 2f) / PixelsPerUnit,
				eye.y + (position.y - Screen.height / 2f) / PixelsPerUnit, eye.z + position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3((position.x - eye.x) * PixelsPerUnit + Screen.width / 2f,
				(position.y - eye.y) * PixelsPerUnit + Screen.height / 2f, position.z - eye.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(position), transform.forward);
		}
	}
}
