// Stand-in for UnityEngine.Camera: nothing is rendered; it keeps its settings and projects points with a simple
// pinhole model from its transform's position and rotation, its vertical field of view and aspect.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Nothing = 4
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public Color backgroundColor;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;
		public bool useOcclusionCulling = true;
		// 0: follows the screen
		float m_Aspect;

		// the first active and enabled camera named "Main Camera", else the first active and enabled camera
		public static Camera main
		{
			get
			{
				// Unity picks the first enabled camera tagged MainCamera and gives null when no
				// camera carries that tag; this stub goes by name and otherwise falls back to any
				// enabled camera.
				List<Camera> cameras = Enabled();
				Camera named = cameras.Find(c => c.gameObject.name == "Main Camera");
				if (named != null)
				{
					return named;
				}
				return cameras.Count > 0 ? cameras[0] : null;
			}
		}

		public static int allCamerasCount
		{
			get { return Enabled().Count; }
		}

		public static int GetAllCameras(Camera[] _cameras)
		{
			List<Camera> cameras = Enabled();
			int count = Mathf.Min(cameras.Count, _cameras.Length);
			for (int i = 0; i < count; i++)
			{
				_cameras[i] = cameras[i];
			}
			return count;
		}

		static List<Camera> Enabled()
		{
			List<Camera> cameras = new List<Camera>(FindObjectsOfType<Camera>());
			cameras.RemoveAll(c => !c.isActiveAndEnabled);
			return cameras;
		}

		public int pixelWidth
		{
			get { return targetTexture != null ? targetTexture.width : Screen.width; }
		}

		public int pixelHeight
		{
			get { return targetTexture != null ? targetTexture.height : Screen.height; }
		}

		public float aspect
		{
			get { return m_Aspect > 0f ? m_Aspect : (float)pixelWidth / pixelHeight; }
			set { m_Aspect = value; }
		}

		public void CopyFrom(Camera _other)
		{
			fieldOfView = _other.fieldOfView;
			backgroundColor = _other.backgroundColor;
			clearFlags = _other.clearFlags;
			targetTexture = _other.targetTexture;
			useOcclusionCulling = _other.useOcclusionCulling;
			m_Aspect = _other.m_Aspect;
			transform.position = _other.transform.position;
			transform.rotation = _other.transform.rotation;
		}

		public void Render()
		{
		}

		public void SetReplacementShader(Shader _shader, string _replacementTag)
		{
		}

		public void ResetReplacementShader()
		{
		}

		// x, y in 0..1 across the view, z the distance in front of the camera
		public Vector3 WorldToViewportPoint(Vector3 _position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (_position - transform.position);
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector3(0.5f + local.x / (local.z * tan * aspect) * 0.5f, 0.5f + local.y / (local.z * tan) * 0.5f, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 _position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(_position));
		}

		public Vector3 ViewportToScreenPoint(Vector3 _position)
		{
			return new Vector3(_position.x * pixelWidth, _position.y * pixelHeight, _position.z);
		}

		public Ray ScreenPointToRay(Vector3 _position)
		{
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3((_position.x / pixelWidth * 2f - 1f) * tan * aspect, (_position.y / pixelHeight * 2f - 1f) * tan, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}
	}
}
