// Stand-in for the Unity engine (not the engine): no rendering; renderers, materials, textures, sprites
// and canvases only keep their state.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] int m_SortingOrder;

        public int sortingOrder
        {
            get => m_SortingOrder;
            set => m_SortingOrder = value;
        }
    }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public void SetFloat(string name, float value) => _floats[name] = value;

        public float GetFloat(string name) => _floats.TryGetValue(name, out var value) ? value : 0f;
    }

    public class Texture : Object
    {
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth)
        {
        }
    }

    public static class Graphics
    {
        /// <summary>Draws nothing: there is no renderer.</summary>
        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
        }
    }

    public sealed class Sprite : Object
    {
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode;
        [SerializeField] int m_SortingOrder;

        public RenderMode renderMode
        {
            get => m_RenderMode;
            set => m_RenderMode = value;
        }

        public int sortingOrder
        {
            get => m_SortingOrder;
            set => m_SortingOrder = value;
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
    }
}
