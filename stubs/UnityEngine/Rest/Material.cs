// Stand-in for Unity's Material and Shader (UnityEngine): a material keeps its texture, colours, floats and render queue.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Always returns a new shader carrying the given name, even when no shader has that name,
        /// where Unity returns null.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        Shader shader;
        public int renderQueue = 2000;
        public Vector2 mainTextureOffset;
        public Vector2 mainTextureScale = Vector2.one;
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        // Resources' blank placeholder (a loaded material of unknown art).
        Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Texture mainTexture
        {
            get => textures.TryGetValue("_MainTex", out Texture t) ? t : null;
            set => textures["_MainTex"] = value;
        }

        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.white;
        public void SetColor(string property, Color value) => colors[property] = value;
        public void SetFloat(string property, float value) => floats[property] = value;
    }
}
