// Stand-in for UnityEngine: GameObject, an object of the scene with its components and active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformComponent;
        internal bool active = true;
        internal bool destroying;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.Attach(this, new Transform());
            Engine.RegisterObject(this);
            foreach (Type type in components)
                AddComponent(type);
        }

        public Transform transform
        {
            get { return transformComponent; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transformComponent; t != null; t = t.parentTransform)
                {
                    if (!t.gameObject.active)
                        return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            Engine.SetActive(this, value);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (!c.isDestroyed && c is T found)
                    return found;
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.isDestroyed && type.IsInstanceOfType(c))
                    return c;
            }
            return null;
        }

        // Depth first, this object first; inactive objects are skipped unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            if (includeInactive || activeInHierarchy)
                Collect(this, list, includeInactive);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            if (includeInactive || activeInHierarchy)
                Collect(this, list, includeInactive);
            return list.ToArray();
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transformComponent; t != null; t = t.parentTransform)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy)
                    continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default(T);
        }

        static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
        {
            foreach (Component c in go.components)
            {
                if (!c.isDestroyed && c is T found)
                    list.Add(found);
            }
            foreach (Transform child in go.transformComponent.children)
            {
                if (!child.isDestroyed && (includeInactive || child.gameObject.active))
                    Collect(child.gameObject, list, includeInactive);
            }
        }

        // Calls the method on every MonoBehaviour of this object (any visibility, 0 or 1 parameter).
        public void SendMessage(string methodName, object value = null)
        {
            Engine.SendMessage(this, methodName, value);
        }
    }
}
