// Stand-in for the engine's Android bridge (AndroidJavaClass / AndroidJavaObject): each call is logged
// with its arguments; typed calls give default values (an AndroidJavaObject result is a new stand-in
// object, so chained calls go on).
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            if (GetType() == typeof(AndroidJavaObject)) Log("<init>", args);
        }

        // A result of a typed call: made without a log line.
        AndroidJavaObject(string className, bool result) { this.className = className; }

        public void Call(string methodName, params object[] args) { Log(methodName, args); }

        public T Call<T>(string methodName, params object[] args) { Log(methodName, args); return Result<T>(methodName); }

        public void CallStatic(string methodName, params object[] args) { Log(methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args) { Log(methodName, args); return Result<T>(methodName); }

        public T GetStatic<T>(string fieldName) { Log(fieldName, null); return Result<T>(fieldName); }

        public void Dispose() { }

        public override string ToString() { return className; }

        protected void Log(string member, object[] args)
        {
            string list = args == null ? "" : "(" + string.Join(", ", args.Select(a => a == null ? "null" : a is string ? "\"" + a + "\"" : a.ToString())) + ")";
            Debug.Log(GetType().Name + " " + className + "." + member + list);
        }

        T Result<T>(string member)
        {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + member, true);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
