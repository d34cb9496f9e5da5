// Stand-in for the Unity engine (UnityEngine), which no registry serves: a plain scene of GameObjects
// and components with the engine messages, Resources, PlayerPrefs and the system language that the
// project calls. It renders nothing; a host (the example or a test) plays the engine's part.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Every live object, in creation order, until it is destroyed.
        /// </summary>
        private static readonly List<Object> s_live = new List<Object>();

        public string name { get; set; }

        public Object()
        {
            Register(this);
        }

        /// <summary>
        /// Inactive objects are returned too in this stub, unlike Unity, whose FindObjectsOfType
        /// skips them by default.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return s_live.Where(type.IsInstanceOfType).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return s_live.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Only GameObjects can be copied here. The copy keeps the original's name and gets no
        /// Awake or OnEnable, unlike Unity, which also copies single components, appends (Clone) to
        /// the name and sends those messages to an active copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)((GameObject)(Object)original).Clone(null);
        }

        /// <summary>
        /// The object goes at once and gets no OnDisable or OnDestroy, unlike Unity, which sends
        /// both and destroys at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            var gameObject = obj as GameObject;
            if (gameObject != null)
            {
                gameObject.transform.SetParent(null);
                foreach (var child in gameObject.transform.Children.ToArray())
                {
                    Destroy(child.gameObject);
                }
                gameObject.Components.ForEach(c => s_live.Remove(c));
            }
            s_live.Remove(obj);
        }

        internal static void Register(Object obj)
        {
            s_live.Add(obj);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Calls the named parameterless method, private or declared on a base class, as the engine
        /// sends its messages.
        /// </summary>
        internal void Message(string methodName)
        {
            for (var type = GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }

        internal Component CopyTo(GameObject gameObject)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = gameObject;
            Register(copy);
            return copy;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour { }

    public class ScriptableObject : Object { }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();

        public Transform transform { get; private set; }

        public bool activeSelf { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            transform = new Transform { gameObject = this };
            Components.Add(transform);
        }

        /// <summary>
        /// Creates the component and, when the GameObject is active, sends it OnEnable.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Components.Add(component);
            if (activeSelf)
            {
                // No Awake is sent before OnEnable, unlike Unity, which calls Awake first.
                component.Message("OnEnable");
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Inactive children are searched too, unlike Unity's default, which skips them.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            var found = GetComponent<T>();
            foreach (var child in transform.Children)
            {
                if (found == null)
                {
                    found = child.gameObject.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        /// <summary>
        /// Turning off sends no OnDisable, and turning on sends OnEnable only to this GameObject's
        /// own components, unlike Unity, which sends OnDisable and also reaches the active
        /// children.
        /// </summary>
        public void SetActive(bool value)
        {
            bool enabling = value && !activeSelf;
            activeSelf = value;
            if (enabling)
            {
                SendMessage("OnEnable");
            }
        }

        /// <summary>
        /// Calls the named method on each component that has it.
        /// </summary>
        public void SendMessage(string methodName)
        {
            // A message that no component takes is ignored, unlike Unity, whose SendMessage logs
            // an error by default when nothing receives it.
            Components.ToList().ForEach(c => c.Message(methodName));
        }

        internal GameObject Clone(Transform parent)
        {
            var clone = new GameObject(name) { activeSelf = activeSelf };
            clone.transform.SetParent(parent);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localScale = transform.localScale;
            clone.Components.AddRange(Components.Skip(1).Select(c => c.CopyTo(clone)));
            foreach (var child in transform.Children)
            {
                child.gameObject.Clone(clone.transform);
            }
            return clone;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = Vector3.one;

        public void SetParent(Transform parent)
        {
            if (this.parent != null)
            {
                this.parent.Children.Remove(this);
            }
            this.parent = parent;
            if (parent != null)
            {
                parent.Children.Add(this);
            }
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    /// <summary>
    /// Reads the files under Resources/ beside the running assembly. A TextAsset is any file of the
    /// path's name; a ScriptableObject is filled from "path.json", where a reference to another asset
    /// is written as that asset's path. One path always gives the same instance; a missing file, null.
    /// </summary>
    public static class Resources
    {
        private static readonly string s_root = Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();
        private static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings { ContractResolver = new AssetResolver() };

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            Object asset;
            if (!s_loaded.TryGetValue(path, out asset))
            {
                var folder = Path.GetDirectoryName(Path.Combine(s_root, path));
                var pattern = Path.GetFileName(path) + (type == typeof(TextAsset) ? ".*" : ".json");
                var file = Directory.Exists(folder) ? Directory.GetFiles(folder, pattern).FirstOrDefault() : null;
                if (file == null)
                {
                    return null;
                }
                if (type == typeof(TextAsset))
                {
                    asset = new TextAsset { bytes = File.ReadAllBytes(file) };
                }
                else
                {
                    asset = (Object)Activator.CreateInstance(type, true);
                    JsonConvert.PopulateObject(File.ReadAllText(file), asset, s_settings);
                }
                asset.name = Path.GetFileName(path);
                s_loaded[path] = asset;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(s_root, path);
            if (!Directory.Exists(folder))
            {
                return new T[0];
            }
            return Directory.GetFiles(folder).OrderBy(f => f)
                .Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f))))
                .Where(a => a != null).ToArray();
        }

        /// <summary>
        /// Serializes what the engine does: public fields and those marked [SerializeField].
        /// </summary>
        private class AssetResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (var type = objectType; type != null; type = type.BaseType)
                {
                    members.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))));
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                property.Writable = true;
                return property;
            }

            protected override JsonContract CreateContract(Type objectType)
            {
                var contract = base.CreateContract(objectType);
                if (typeof(Object).IsAssignableFrom(objectType))
                {
                    contract.Converter = new AssetReference();
                }
                return contract;
            }
        }

        private class AssetReference : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                return reader.Value == null ? null : Load((string)reader.Value, objectType);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }

    /// <summary>
    /// Keeps its keys in a file beside the running assembly, so they last from one start to the next.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly string s_file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

        public static string GetString(string key)
        {
            string value;
            return Read().TryGetValue(key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            var prefs = Read();
            prefs[key] = value;
            File.WriteAllText(s_file, JsonConvert.SerializeObject(prefs));
        }

        private static Dictionary<string, string> Read()
        {
            return File.Exists(s_file) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(s_file)) : new Dictionary<string, string>();
        }
    }

    public enum SystemLanguage { English, French, German, Japanese, Portuguese, Unknown }

    public static class Application
    {
        /// <summary>
        /// The language of the current UI culture, Unknown where none fits.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                // The language comes from the thread's UI culture, not from the operating system
                // as in Unity. fr-FR has the neutral parent fr, named French, which gives French;
                // es-ES gives Spanish, which is not listed, so the result is Unknown.
                var culture = CultureInfo.CurrentUICulture;
                if (!culture.IsNeutralCulture)
                {
                    culture = culture.Parent;
                }
                SystemLanguage language;
                return Enum.TryParse(culture.EnglishName, out language) ? language : SystemLanguage.Unknown;
            }
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class ExecuteInEditMode : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
