// Stand-in for Unity's renderers (UnityEngine): Renderer, MeshRenderer, SpriteRenderer, LineRenderer keep what is set on them and draw nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] shared = new Material[0];
        int instancedFor;

        public Material sharedMaterial
        {
            get => shared.Length > 0 ? shared[0] : null;
            set
            {
                shared = new[] { value };
                instancedFor = 0;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])shared.Clone();
            set
            {
                shared = value ?? new Material[0];
                instancedFor = 0;
            }
        }

        // Like Unity, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (instancedFor != GetInstanceID())
                {
                    Material src = sharedMaterial;
                    var copy = src != null ? new Material(src) : new Material((Shader)null) { name = "Default-Material" };
                    copy.name = (src != null ? src.name : "Default-Material") + " (Instance)";
                    shared = shared.Length > 0 ? (Material[])shared.Clone() : new Material[1];
                    shared[0] = copy;
                    instancedFor = GetInstanceID();
                }
                return shared[0];
            }
            set
            {
                sharedMaterial = value;
                instancedFor = GetInstanceID();
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Color startColor = Color.white;
        Color endColor = Color.white;
        float startWidth = 1f;
        float endWidth = 1f;
        Vector3[] positions = new Vector3[0];

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }

        public void SetVertexCount(int count)
        {
            System.Array.Resize(ref positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }
}
