// Stand-in for Unity's Android bridge (AndroidJavaObject/AndroidJavaClass, AndroidJNI): no Java VM
// here. Every call is recorded in AndroidJavaObject.Calls and answered by AndroidJavaObject.Device
// when a device stand-in is hooked in, else by a default value.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // (class name, member name, arguments) -> answer; null answers with a default value.
        public static Func<string, string, object[], object> Device;
        public static readonly List<(string className, string member, object[] args)> Calls = new List<(string, string, object[])>();

        public string ClassName { get; }
        public AndroidJavaObject(string className, params object[] args) { ClassName = className; }

        object Ask(string member, object[] args)
        {
            Calls.Add((ClassName, member, args ?? new object[0]));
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
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public static class AndroidJNI { public static int AttachCurrentThread() => 0; }
    public static class AndroidJNIHelper { public static bool debug { get; set; } }
}
