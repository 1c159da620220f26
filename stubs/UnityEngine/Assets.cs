// Stand-in for Unity's assets and plain components: Material, Shader, textures, Sprite,
// ParticleSystem, Canvas, CanvasGroup and CanvasRenderer. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LocalKeyword
    {
        public string name;
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>The stand-in has no shader files, so every name is found.</summary>
        public static Shader Find(string name)
        {
            // Unity's Shader.Find returns null for a name it does not know.
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly List<string> keywords = new List<string>();
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }

        public Material(Material source) : this(source.shader) { CopyPropertiesFromMaterial(source); name = source.name; }

        public LocalKeyword[] enabledKeywords => keywords.Select(k => new LocalKeyword { name = k }).ToArray();

        public void EnableKeyword(string keyword)
        {
            if (!keywords.Contains(keyword)) keywords.Add(keyword);
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            keywords.Clear();
            keywords.AddRange(mat.keywords);
        }
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        /// <summary>The pivot is given normalised and reported in pixels.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(pivot, rect.size) };
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Play only raises the flag, and nothing here lowers it again. In Unity, Play also starts
        /// child systems, and a non-looping system stops playing once its particles are done.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    [RequireComponent(typeof(RectTransform))]
    public class Canvas : Behaviour
    {
        public bool overrideSorting;
        [SerializeField] int m_SortingOrder;

        /// <summary>A nested canvas that does not override sorting takes its parent canvas's order.</summary>
        public int sortingOrder
        {
            get
            {
                var up = overrideSorting || transform.parent == null ? null : transform.parent.GetComponentInParent<Canvas>();
                return up != null ? up.sortingOrder : m_SortingOrder;
            }
            set => m_SortingOrder = value;
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class CanvasRenderer : Component
    {
        [SerializeField] Color m_Color = Color.white;
        public Color GetColor() => m_Color;
        public void SetColor(Color color) => m_Color = color;
    }
}
