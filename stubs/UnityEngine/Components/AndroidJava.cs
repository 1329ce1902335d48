// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass (the Android Java bridge): there is no
// Java VM here, so every call is recorded in Calls and returns the default value.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Stand-in only: every bridge call made, in order.</summary>
        public static readonly List<(string className, string method, object[] args)> Calls = new List<(string, string, object[])>();

        private readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public T Call<T>(string methodName, params object[] args) { Calls.Add((className, methodName, args)); return default(T); }
        public void CallStatic(string methodName, params object[] args) { Calls.Add((className, methodName, args)); }
        public T CallStatic<T>(string methodName, params object[] args) { Calls.Add((className, methodName, args)); return default(T); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
