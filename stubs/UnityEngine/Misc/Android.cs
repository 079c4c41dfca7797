// Stand-in for the Unity engine: the Android Java bridge as a plain device (permissions granted, other calls answer neutral values).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        internal string className { get; private set; }

        public void Call(string methodName, params object[] args)
        {
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Answer<T>(methodName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Answer<T>(methodName);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Answer<T>(fieldName);
        }

        // Android answers 0 (PERMISSION_GRANTED) or true to a permission check; objects come back as stand-ins.
        private static T Answer<T>(string member)
        {
            if (typeof(T) == typeof(bool) && member.IndexOf("Permission", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return (T)(object)true;
            }
            if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
            {
                return (T)(object)(typeof(T) == typeof(AndroidJavaClass) ? new AndroidJavaClass(member) : new AndroidJavaObject(member));
            }
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface)
        {
        }
    }
}
