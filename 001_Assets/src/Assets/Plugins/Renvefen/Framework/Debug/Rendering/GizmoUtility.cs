/*
 * Static helpers for drawing a model at a given pose. The Transform overload passes on the world
 * position, rotation and lossy scale, and falls back to the origin, identity rotation and unit
 * scale when the transform is null.
 */
using UnityEngine;

namespace Renvefen.Framework
{
    public static class GizmoUtility
    {
        public static void DrawFBX(GameObject model, Transform transform, Material[] materials = null)
        {
            if (transform != null)
            {
                DrawFBX(model, transform.position, transform.rotation, transform.lossyScale, materials);
            }
            else
            {
                DrawFBX(model, Vector3.zero, Quaternion.identity, Vector3.one, materials);
            }
        }

        public static void DrawFBX(GameObject model, Vector3 position, Quaternion rotation, 
            Vector3 scale, Material[] materials = null)
        {
        }

        /// <summary>
        /// Requires a non-null renderer. If the renderer is a SkinnedMeshRenderer, its sharedMesh
        /// replaces any mesh found on a MeshFilter. Returns null when neither source provides a
        /// mesh.
        /// </summary>
        static Mesh GetMesh(Renderer renderer)
        {
            Mesh mesh = null;

            MeshFilter filter = renderer.GetComponent<MeshFilter>();
            if (filter != null)
            {
                mesh = filter.sharedMesh;
            }

            SkinnedMeshRenderer skinnedMeshRenderer = renderer as SkinnedMeshRenderer;
            if (skinnedMeshRenderer != null)
            {
                mesh = skinnedMeshRenderer.sharedMesh;
            }

            return mesh;
        }
    }
}
