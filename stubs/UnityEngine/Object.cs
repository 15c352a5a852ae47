// Stand-in for UnityEngine: Object, the base of every engine object (null test of destroyed objects, Instantiate, Destroy).
using System;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;

        internal readonly int id = ++lastId;
        internal bool isDestroyed;
        string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        static bool IsAlive(Object o)
        {
            return !ReferenceEquals(o, null) && !o.isDestroyed;
        }

        // As Unity: a destroyed object equals null.
        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = IsAlive(a);
            bool bAlive = IsAlive(b);
            if (!aAlive || !bAlive)
                return aAlive == bAlive;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            if (other == null)
                return !IsAlive(this);
            Object o = other as Object;
            return !ReferenceEquals(o, null) && this == o;
        }

        public override int GetHashCode()
        {
            return id;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Engine.Clone(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Engine.Clone(original, parent, true);
        }

        // At the end of the frame.
        public static void Destroy(Object obj)
        {
            Engine.DestroyLater(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        // There is only one scene, so nothing to keep.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        // The first component of that type (class or interface) on an active object.
        public static T FindObjectOfType<T>()
        {
            return Engine.FindObjectOfType<T>();
        }
    }
}
