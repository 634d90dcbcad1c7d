// Stand-in for the Unity engine (UnityEngine, .UI, .Events, .EventSystems, .Video): only the members that the
// tutorial calls, plus SerializedFields.SetField, with which the host fills [SerializeField] fields as Unity does
// when it loads an asset or a prefab. Nothing is rendered: textures, sprites and clips are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; } = "";
    }

    public class GameObject : Object
    {
        private readonly List<Component> _components = new List<Component>();

        public GameObject(string p_name = "GameObject")
        {
            name = p_name;
            AddComponent<Transform>();
        }

        public Transform transform => GetComponent<Transform>();

        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// Only the flag changes; no behaviour gets OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public void SetActive(bool p_value) => activeSelf = p_value;

        public T AddComponent<T>() where T : Component, new()
        {
            // A RectTransform takes the place of the Transform, as in Unity.
            if (typeof(Transform).IsAssignableFrom(typeof(T)))
            {
                _components.RemoveAll(x => x is Transform);
            }

            // No Awake, OnEnable or Start runs on the new component here, while Unity calls them.
            T component = new T { gameObject = this };
            _components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class => _components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are searched too, whereas Unity by default skips components on
        /// inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.Children.Select(x => x.gameObject.GetComponentInChildren<T>()).FirstOrDefault(x => x != null);

        /// <summary>Calls the method of that name on every MonoBehaviour of this object, as Unity does for physics messages.</summary>
        public void SendMessage(string p_methodName, object p_value)
        {
            // A name no behaviour has is skipped silently, where Unity by default logs an error
            // for a message without a receiver.
            foreach (MonoBehaviour behaviour in _components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.GetType()
                         .GetMethod(p_methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                         ?.Invoke(behaviour, new[] { p_value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();

        public Transform parent { get; private set; }

        public void SetParent(Transform p_parent)
        {
            parent?.Children.Remove(this);
            parent = p_parent;
            p_parent?.Children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Collider : Component
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }

    public class Camera : Component
    {
        /// <summary>
        /// Always a fixed camera here; Unity returns the first enabled camera tagged MainCamera, or
        /// null if none.
        /// </summary>
        public static Camera main { get; } = new GameObject("Main Camera").AddComponent<Camera>();
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Just constructs T; Unity also runs the new object's Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public enum RenderTextureFormat
    {
        ARGB32
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int p_width, int p_height, int p_depth, RenderTextureFormat p_format)
        {
        }

        /// <summary>Frees the texture's GPU memory; there is none here.</summary>
        public void Release()
        {
        }
    }

    public struct RaycastHit
    {
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float p_x, float p_y)
        {
            x = p_x;
            y = p_y;
        }
    }

    public static class Mathf
    {
        public static float Clamp(float p_value, float p_min, float p_max) => Math.Clamp(p_value, p_min, p_max);
    }

    public static class Debug
    {
        public static void LogError(object p_message) => Console.Error.WriteLine(p_message);
    }

    public static class Time
    {
        public static float timeScale = 1f;
    }

    public static class Cursor
    {
        /// <summary>
        /// Starts false here, while Unity's cursor starts visible.
        /// </summary>
        public static bool visible;
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float p_seconds) => Seconds = p_seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string p_tooltip)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }

        public string fileName { get; set; }
    }

    public static class SerializedFields
    {
        /// <summary>Sets a serialized field (or the backing field of a [field: SerializeField] property) by its name.</summary>
        public static T SetField<T>(this T p_target, string p_name, object p_value) where T : class
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

            for (Type type = p_target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(p_name, flags) ?? type.GetField($"<{p_name}>k__BackingField", flags);
                if (field != null)
                {
                    field.SetValue(p_target, p_value);
                    return p_target;
                }
            }

            throw new MissingFieldException(p_target.GetType().Name, p_name);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> _listeners = new List<UnityAction>();

        public void AddListener(UnityAction p_call) => _listeners.Add(p_call);

        public void RemoveListener(UnityAction p_call) => _listeners.Remove(p_call);

        public void RemoveAllListeners() => _listeners.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in _listeners.ToArray())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : MonoBehaviour
    {
        public Texture texture { get; set; }
    }

    public class LayoutElement : MonoBehaviour
    {
        public float preferredHeight { get; set; }
    }

    public class Scrollbar : MonoBehaviour
    {
        public float value { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public uint width { get; set; }

        public uint height { get; set; }
    }

    public class VideoPlayer : MonoBehaviour
    {
        public VideoClip clip { get; set; }

        public RenderTexture targetTexture { get; set; }
    }
}
