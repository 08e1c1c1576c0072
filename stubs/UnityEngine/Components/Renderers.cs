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

		public Material sharedMaterial
		{
			get { return m_Material; }
		}

		public Material material
		{
			get { return m_Material; }
			set { m_Material = value; }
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
