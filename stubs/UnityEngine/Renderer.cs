// Unity 引擎的替身 (stand-in for UnityEngine's Renderer, Material, Shader, Texture, AudioClip, TextAsset): 只有名字与颜色, 不绘制。
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] shared = new Material[] { new Material(Shader.Find("Diffuse")) };
        private int owner;

        // 与 Unity 一样, 取 materials 时复制出本渲染器自己的材质
        public Material[] materials
        {
            get
            {
                if (owner != GetInstanceID())
                {
                    Material[] own = new Material[shared.Length];
                    for (int i = 0; i < own.Length; i++)
                        own[i] = new Material(shared[i]);
                    shared = own;
                    owner = GetInstanceID();
                }
                return shared;
            }
            set
            {
                shared = value;
                owner = GetInstanceID();
            }
        }

        // 不复制, 如 Unity
        public Material[] sharedMaterials
        {
            get { return shared; }
        }

        public Material material
        {
            get { return materials[0]; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader.name;
            // Every material gets _Color and _TintColor whatever its shader, so HasProperty is
            // true for both; in Unity these depend on the shader.
            colors["_Color"] = Color.white;
            colors["_TintColor"] = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        }

        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            name = source.name;
            colors = new Dictionary<string, Color>(source.colors);
        }

        public Color color
        {
            get { return colors["_Color"]; }
            set { colors["_Color"] = value; }
        }

        public bool HasProperty(string propertyName)
        {
            return colors.ContainsKey(propertyName);
        }

        public void SetColor(string propertyName, Color color)
        {
            colors[propertyName] = color;
        }
    }

    public class Shader : Object
    {
        private static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader s;
            // Any name yields a shader, created and cached on first request, where Unity returns
            // null for a name it cannot find.
            if (!shaders.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                shaders[name] = s;
            }
            return s;
        }
    }

    public class Texture : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }
}
