// Part of the plain stand-in for the Unity engine: AndroidJavaObject and AndroidJavaClass, the Android bridge; calls are printed.
namespace UnityEngine
{
    /// <summary>A Java object by class name; nothing runs.</summary>
    public class AndroidJavaObject
    {
        internal readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public override string ToString() => className;
    }

    /// <summary>A Java class: calls are printed through EngineHost.Print.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>Prints "AndroidJavaClass class.field"; gives an AndroidJavaObject named after the field.</summary>
        public T GetStatic<T>(string fieldName)
        {
            EngineHost.Print("AndroidJavaClass " + className + "." + fieldName);
            return (T)(object)new AndroidJavaObject(fieldName);
        }

        /// <summary>Prints "AndroidJavaClass class.method(arg, arg...)".</summary>
        public void CallStatic(string methodName, params object[] args)
            => EngineHost.Print("AndroidJavaClass " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
    }
}
