// Stand-in for the Unity engine (UnityEngine): renderer, shader and material (values kept and read
// back), Animator and AudioSource (each effect logged), the attributes the files use, Android's Java
// bridge (each call logged), and placeholders for UnityEngine.SceneManagement and UnityEngine.Networking.
// Not Unity's source.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here, while Unity returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader { get; set; }
        internal Material() { }
        internal Material(Material m) { shader = m.shader; name = m.name; colors = new Dictionary<string, Color>(m.colors); textures = new Dictionary<string, Texture>(m.textures); }
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out var c) ? c : default;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var t) ? t : null;
    }

    public class Renderer : Component
    {
        Material materialValue;
        public Material material { get => materialValue ??= new Material(); set => materialValue = value; }
        internal override Component CloneEngineComponent()
        {
            var r = (Renderer)base.CloneEngineComponent();
            if (materialValue != null) r.materialValue = new Material(materialValue);
            return r;
        }
    }

    public class MeshRenderer : Renderer { }

    public class Animator : Behaviour
    {
        /// <summary>
        /// This stub only logs and changes no animation state, unlike Unity, which sets the trigger
        /// parameter on the controller.
        /// </summary>
        public void SetTrigger(string name) => Debug.Log("Animator " + this.name + ": trigger " + name);
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// No sound plays here, and isPlaying stays true until Stop is called, while in Unity it
        /// turns false once the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; Debug.Log("AudioSource " + name + ": play"); }
        public void Stop() { isPlaying = false; Debug.Log("AudioSource " + name + ": stop"); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    /// <summary>Reached only on Android; each call is logged.</summary>
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;
        public AndroidJavaObject(string className, params object[] args) { this.className = className; Debug.Log("AndroidJavaObject " + className); }
        public void Call(string methodName, params object[] args) => Debug.Log("AndroidJava " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        public T GetStatic<T>(string fieldName)
        {
            Debug.Log("AndroidJava " + className + "." + fieldName);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + fieldName) : default;
        }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Placeholder so that the files' using directive compiles.</summary>
    public struct Scene { }
}

namespace UnityEngine.Networking
{
    /// <summary>Placeholder so that the files' using directive compiles.</summary>
    public class UnityWebRequest { }
}
