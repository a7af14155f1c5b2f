// Stand-in for the Unity engine: time, logging, the components and attributes that the scripts name,
// and the EventSystem's drop interface. There is no physics but Rigidbody velocity, and no rendering.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        public static void LogError(object message) => System.Console.WriteLine("Error: " + message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [System.AttributeUsage(System.AttributeTargets.Field)]
    public class SerializeField : System.Attribute { }

    public class ScriptableObject : Object { }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    // Moved by its velocity each frame; nothing else of physics is here.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IDropHandler
    {
        void OnDrop(PointerEventData eventData);
    }
}
