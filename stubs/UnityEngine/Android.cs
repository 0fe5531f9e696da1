// Stand-in for Unity's Android bridge (AndroidJavaObject/AndroidJavaClass, AndroidJNI): no Java VM
// here. Every call is answered by AndroidJavaObject.Device when a device stand-in is hooked in,
// else by a default value.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // (class name, member name, arguments) -> answer; null answers with a default value.
        public static Func<string, string, object[], object> Device;

        public string ClassName { get; }
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }

        object Ask(string member, object[] args)
        {
            return Device?.Invoke(ClassName, member, args ?? new object[0]);
        }
        public void Call(string methodName, params object[] args) => Ask(methodName, args);
        public void CallStatic(string methodName, params object[] args) => Ask(methodName, args);
        // A Java object field answers with a handle to a Java object of that name, as a device would.
        public T GetStatic<T>(string fieldName)
        {
            var r = Ask(fieldName, null);
            if (r == null && typeof(T) == typeof(AndroidJavaObject)) r = new AndroidJavaObject(ClassName + "." + fieldName);
            return r is T t ? t : default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNI { public static int AttachCurrentThread() => 0; }
    public static class AndroidJNIHelper { public static bool debug { get; set; } }
}
