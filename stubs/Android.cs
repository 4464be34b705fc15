// Stand-in for Unity's Android bridge: AndroidJavaClass and AndroidJavaObject reach the C#
// stand-ins of Java classes (Java.cs) by their Java names.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        internal readonly object target;
        internal readonly Type type;

        internal AndroidJavaObject(object target, Type type)
        {
            this.target = target;
            this.type = type;
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, args)); }
        public void Dispose() { }

        internal object Invoke(string methodName, object[] args)
        {
            var values = args.Select(a => a is AndroidJavaObject j ? j.target : a).ToArray();
            return type.GetMethod(methodName).Invoke(target, values);
        }

        internal static T Wrap<T>(object value)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value, value.GetType()) : (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null, typeof(AndroidJavaClass).Assembly.GetType(className, true)) { }

        public T GetStatic<T>(string fieldName) { return Wrap<T>(type.GetField(fieldName).GetValue(null)); }
        public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, args)); }
    }
}
