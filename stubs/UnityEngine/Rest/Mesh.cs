// Stand-in for Unity's Mesh and MeshFilter (UnityEngine): a mesh keeps its uvs.
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector2[] uv = new Vector2[0];
    }

    public class MeshFilter : Component
    {
        Mesh current;

        public Mesh mesh
        {
            get => current ?? (current = new Mesh());
            set => current = value;
        }
    }
}
