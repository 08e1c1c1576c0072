// Stand-in for UnityEngine's renderers, meshes and mesh filters: nothing is drawn, the values are kept.
namespace UnityEngine
{
	public class Mesh : Object
	{
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_Material;
		// m_Material is this renderer's own copy
		bool m_Instanced;

		public Material sharedMaterial
		{
			get { return m_Material; }
			set
			{
				m_Material = value;
				m_Instanced = false;
			}
		}

		// as Unity: reading it gives this renderer its own copy of the shared material
		public Material material
		{
			get
			{
				if (m_Material != null && !m_Instanced)
				{
					m_Material = new Material(m_Material);
					m_Instanced = true;
				}
				return m_Material;
			}
			set
			{
				m_Material = value;
				m_Instanced = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class TrailRenderer : Renderer
	{
		public bool autodestruct;

		// no trail points are kept
		public void Clear()
		{
		}
	}

	public class OcclusionPortal : Component
	{
		public bool open = true;
	}
}
