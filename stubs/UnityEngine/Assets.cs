// Stand-in for the Unity engine's assets and renderers: plain named clips, textures, shaders, meshes,
// particle systems and materials. There is no renderer: only the values that the scripts read and set.
namespace UnityEngine
{
    public sealed class AudioClip : Object { public float length; }
    public class Texture : Object { }
    public sealed class Texture2D : Texture { }
    public sealed class Shader : Object { }
    public sealed class Mesh : Object { }
    public sealed class ParticleSystem : Component { public float duration = 1; }

    public sealed class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { name = source.name + " (Instance)"; color = source.color; }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool own;

        // The first read gives this renderer its own copy of the material it has.
        public Material material
        {
            get
            {
                if (!own && sharedMaterial) { sharedMaterial = new Material(sharedMaterial); own = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; own = false; }
        }
    }

    public sealed class MeshRenderer : Renderer { }
    public sealed class Canvas : Behaviour { public Camera worldCamera; }
    public sealed class CanvasGroup : Behaviour { public bool interactable = true; }
}
