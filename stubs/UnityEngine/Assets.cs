// Stand-in for the Unity engine: materials, textures, sprites and text assets, and
// Resources.Load. Text assets are read from Resources/<path>.txt in the program's folder; any
// other asset is a blank placeholder named by the path it was loaded by.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> Colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Texture> Textures = new Dictionary<string, Texture>();

        public Material(Material source)
        {
            name = source.name;
            Colors = new Dictionary<string, Color>(source.Colors);
            Textures = new Dictionary<string, Texture>(source.Textures);
        }

        internal Material()
        {
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public void SetColor(string name, Color value) { Colors[name] = value; }
        public Color GetColor(string name) { return Colors.TryGetValue(name, out var value) ? value : Color.white; }
        public void SetTexture(string name, Texture value) { Textures[name] = value; }
        public Texture GetTexture(string name) { return Textures.TryGetValue(name, out var value) ? value : null; }

        protected override Object Clone()
        {
            return new Material(this);
        }
    }

    public abstract class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private readonly Color[] Pixels;

        /// <summary>
        /// A new texture is opaque white.
        /// </summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            Pixels = new Color[width * height];
            for (var i = 0; i < Pixels.Length; i++)
                Pixels[i] = Color.white;
        }

        internal Texture2D()
            : this(1, 1)
        {
        }

        /// <summary>
        /// Samples between the four nearest pixel centres; coordinates outside 0..1 are clamped.
        /// </summary>
        public Color GetPixelBilinear(float u, float v)
        {
            var x = Math.Clamp(u * width - 0.5f, 0f, width - 1f);
            var y = Math.Clamp(v * height - 0.5f, 0f, height - 1f);
            int x0 = (int)x, y0 = (int)y;
            int x1 = Math.Min(x0 + 1, width - 1), y1 = Math.Min(y0 + 1, height - 1);
            float fx = x - x0, fy = y - y0;
            var bottom = Pixel(x0, y0) * (1 - fx) + Pixel(x1, y0) * fx;
            var top = Pixel(x0, y1) * (1 - fx) + Pixel(x1, y1) * fx;
            return bottom * (1 - fy) + top * fy;
        }

        private Color Pixel(int x, int y)
        {
            return Pixels[y * width + x];
        }
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            // In this stub, any type but text gets a new blank asset, so Load never gives null for
            // it. Unity gives null when nothing is at the path.
            if (typeof(T) == typeof(TextAsset))
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                if (!File.Exists(file))
                    return null;
                asset = new TextAsset(File.ReadAllText(file));
            }
            else if (typeof(T) == typeof(Texture))
                asset = new Texture2D();
            else
                asset = (Object)Activator.CreateInstance(typeof(T), true);
            // Here the name is the whole load path; in Unity it is the asset's own name, without
            // folders.
            asset.name = path;
            return (T)asset;
        }
    }
}
