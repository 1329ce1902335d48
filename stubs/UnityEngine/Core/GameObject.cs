// Stand-in for the Unity engine's GameObject: components, activity, tags, Find. An object marked as a
// placeholder stands for scene or prefab content that no scene file provides: GetComponent adds the
// component asked for, and its transform creates the children asked for.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool kept;
        internal bool placeholder;
        private Transform ownTransform;

        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            // Every object gets a RectTransform here, where Unity gives a plain GameObject a
            // Transform, so casts to RectTransform succeed for any object in this stub.
            ownTransform = new RectTransform();
            ownTransform.go = this;
            components.Add(ownTransform);
            Engine.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// This is always the active scene, not the scene the object was loaded into as in Unity.
        /// </summary>
        public Scene scene { get { return SceneManager.GetActiveScene(); } }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy { get { return activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag || destroyed) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (was != activeInHierarchy) Engine.ActivityChanged(this, !was);
        }


        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            Component c = components.FirstOrDefault(x => !IsNull(x) && type.IsInstanceOfType(x));
            // On a placeholder, a missing component is added and returned, where Unity returns
            // null.
            if (c == null && placeholder && Engine.CanAdd(type)) c = AddComponent(type);
            return c;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T found = Engine.Descendants(this, includeInactive).SelectMany(g => g.components).Where(x => !IsNull(x)).OfType<T>().FirstOrDefault();
            if (found == null && placeholder) found = GetComponent<T>();
            return found;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Engine.Descendants(this, includeInactive).SelectMany(g => g.components).Where(x => !IsNull(x)).OfType<T>().ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.components.Where(x => !IsNull(x)).OfType<T>().FirstOrDefault();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>The active object with that name (or path), else a blank placeholder named so.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject root in Engine.Roots())
            {
                if (root.name != parts[0] || !root.activeInHierarchy) continue;
                Transform t = parts.Length == 1 ? root.transform : root.transform.FindExisting(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            // If no root path matches, any active object whose name equals the last path part is
            // taken, then a new placeholder. Unity returns null instead.
            GameObject any = Engine.Objects().FirstOrDefault(g => g.name == parts[parts.Length - 1] && g.activeInHierarchy);
            return any ?? Engine.Placeholder(parts[parts.Length - 1], null);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // When no active object has the tag, a placeholder named after the tag is made, where
            // Unity returns null.
            GameObject found = Engine.Objects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
            if (found != null) return found;
            GameObject made = Engine.Placeholder(tag, null);
            made.tag = tag;
            return made;
        }
    }
}
