/*
 * Caches texture atlases by AtlasNames in a static dictionary and cuts named frames out of them as
 * new textures. Atlas parses frame JSON with JsonFx, and RectConverter turns each frame's x, y, w,
 * h object into a Rect. GetTextureByName copies a frame's pixels into a fresh Texture2D. Along the
 * way, it converts the top-based y of the frame data to the bottom-left origin that GetPixels
 * uses.
 */
using System.Collections.Generic;
using JsonFx.Json;
using Managers;
using UnityEngine;

namespace Managers
{
    public static class AtlasManager
    {
        #region vars
        /// <summary>
        /// Created lazily by whichever method runs first.
        /// </summary>
        private static Dictionary<AtlasNames, Atlas> atlases;
        #endregion


        #region methods

        /// <summary>
        /// The first registration for a name wins; later calls with the same name are ignored.
        /// </summary>
        public static void AddAtlas(AtlasNames name, Texture2D texture, TextAsset data)
        {
            atlases = atlases ?? new Dictionary<AtlasNames, Atlas>();
            if (atlases.ContainsKey(name))
            {
                return;
            }
            atlases[name] = new Atlas(texture, data);
        }

        public static  Atlas GetAtlas(AtlasNames name)
        {
            atlases = atlases ?? new Dictionary<AtlasNames, Atlas>();
            // The indexer throws KeyNotFoundException for a name that was never added.
            return atlases[name];
        }


        #endregion
    }

    /// <summary>
    /// With JsonOptIn, only fields marked JsonMember are bound during deserialization.
    /// </summary>
    [JsonOptIn]
    internal class AtlasData
    {
        #region vars

        [JsonMember]
        public Dictionary<string, FrameData> frames;
        [JsonMember]
        public Object meta;

        #endregion
    }

    [JsonOptIn]
    internal class FrameData
    {
        #region vars

        [JsonMember]
        public bool rotated;
        [JsonMember]
        public bool trimmed;

        /// <summary>
        /// Read through RectConverter from a JSON object with x, y, w and h.
        /// </summary>
        [JsonMember]
        public Rect frame;

        #endregion
    }

    /// <summary>
    /// Supports reading only; WriteJson throws NotSupportedException.
    /// </summary>
    public class RectConverter : JsonConverter
    {
        public override bool CanConvert(System.Type t)
        {
            return t == typeof(Rect);
        }

        public override Dictionary<string, object> WriteJson(System.Type type, object value)
        {
            throw new System.NotSupportedException();
        }

        public override object ReadJson(System.Type type, Dictionary<string, object> value)
        {
            return new Rect
            {
                x = CastFloat(value["x"]), 
                y = CastFloat(value["y"]), 
                width = CastFloat(value["w"]), 
                height = CastFloat(value["h"])
            };
        }
    }

    public class Atlas
    {
        #region vars
        private Texture2D _texture;
        private AtlasData _atlas;
        #endregion

        #region constructors

        /// <summary>
        /// The frame data is parsed immediately, so a malformed TextAsset fails at construction.
        /// </summary>
        public Atlas(Texture2D texture, TextAsset data)
        {
            _texture = texture;
            readData(data);
        }

        #endregion

        #region methods

        private void readData(TextAsset data)
        {
            var settings = new JsonReaderSettings();
            settings.AddTypeConverter(new RectConverter());
            var reader = new JsonReader(data.text, settings);
            _atlas = reader.Deserialize<AtlasData>();
        }

        /// <summary>
        /// Returns null when no data was parsed or the name is unknown. Each successful call
        /// allocates a new texture.
        /// </summary>
        public Texture2D GetTextureByName(string name)
        {
            if (_atlas == null)
            {
                return null;
            }


            Texture2D newTex = null;
            FrameData frame;
            if (_atlas.frames.TryGetValue(name, out frame))
            {
                var rect = frame.frame;
                var x = Mathf.FloorToInt(rect.x);
                // For a 1024-high texture and a frame with y 0 and height 64, y becomes 1024 - 0 -
                // 64 = 960.
                var y = _texture.height - Mathf.FloorToInt(rect.y) - Mathf.FloorToInt(rect.height);
                var width = Mathf.FloorToInt(rect.width);
                var height = Mathf.FloorToInt(rect.height);
                // GetPixels requires the source texture to be readable.
                var colors = _texture.GetPixels(x, y, width, height);
                newTex = new Texture2D(width, height);
                newTex.SetPixels(colors);
                // Uploads without mipmaps and drops the CPU copy, so the returned texture's pixels
                // cannot be read back afterwards.
                newTex.Apply(false, true);
                return newTex;
            }
            return newTex;
        }

        #endregion
    }
}
