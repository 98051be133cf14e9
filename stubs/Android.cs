// Stand-in for UnityEngine's Android bridge (AndroidJavaObject, AndroidJavaClass). This is no phone:
// the device prints each call it receives; static fields of object type give a further device object.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string target;

        public AndroidJavaObject(string className, params object[] args)
        {
            target = className;
            Print("new", args);
        }

        internal AndroidJavaObject(string target, bool quiet) { this.target = target; }

        void Print(string member, object[] args)
        {
            Debug.Log("[device] " + target + "." + member + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")");
        }

        public void Call(string methodName, params object[] args) { Print(methodName, args); }

        public T Call<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return Result<T>(methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            Print(methodName, args);
            return Result<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Result<T>(fieldName);
        }

        /// <summary>
        /// Any result type but AndroidJavaObject gives default(T), that is 0, false or null, where
        /// Unity returns the Java member's value.
        /// </summary>
        T Result<T>(string member)
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(target + "." + member, true) : default(T);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }
    }
}
