// Stand-in for UnityEngine.Animator: keeps its parameters; no clip plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1f;
        // A list, not a dictionary, so that Instantiate gives each copy its own parameters.
        private List<(string name, object value)> parameters = new List<(string, object)>();

        private T Get<T>(string name) { int i = parameters.FindIndex(p => p.name == name); return i < 0 ? default(T) : (T)parameters[i].value; }

        private void Set(string name, object value)
        {
            int i = parameters.FindIndex(p => p.name == name);
            if (i < 0) parameters.Add((name, value)); else parameters[i] = (name, value);
        }

        public void SetInteger(string name, int value) { Set(name, value); }
        public int GetInteger(string name) { return Get<int>(name); }
        public void SetBool(string name, bool value) { Set(name, value); }
        public bool GetBool(string name) { return Get<bool>(name); }
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
    }
}
