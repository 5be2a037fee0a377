/*
 * Two plain data holders: one pairs a Mesh with a Matrix4x4 transform, the other pairs a
 * GameObject with a Mesh; neither adds behaviour beyond its constructor.
 */
using UnityEngine;

namespace Battlehub.MeshTools
{
    public class MeshTransform
    {
        public Mesh Mesh;
        public Matrix4x4 Transform;
        public MeshTransform(Mesh mesh, Matrix4x4 transform)
        {
            Mesh = mesh;
            Transform = transform;
        }
    }

    public class CombineResult
    {
        public GameObject GameObject;
        public Mesh Mesh;

        public CombineResult(GameObject gameObject, Mesh mesh)
        {
            GameObject = gameObject;
            Mesh = mesh;
        }
    }
}
