// Stand-in for UnityEngine: MonoBehaviour, the base of the game's scripts (lifecycle found by reflection, coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awake;
        internal bool started;
        internal ScriptInfo info;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.StopCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }

        // Calls the method (any visibility, no parameters) once the simulated time has passed.
        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time);
        }
    }

    // The lifecycle methods of one script class, looked up once.
    internal class ScriptInfo
    {
        static readonly Dictionary<Type, ScriptInfo> cache = new Dictionary<Type, ScriptInfo>();

        public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy;

        public static ScriptInfo Get(Type type)
        {
            ScriptInfo info;
            if (cache.TryGetValue(type, out info))
                return info;
            info = new ScriptInfo();
            info.Awake = Find(type, "Awake");
            info.OnEnable = Find(type, "OnEnable");
            info.Start = Find(type, "Start");
            info.FixedUpdate = Find(type, "FixedUpdate");
            info.Update = Find(type, "Update");
            info.LateUpdate = Find(type, "LateUpdate");
            info.OnDisable = Find(type, "OnDisable");
            info.OnDestroy = Find(type, "OnDestroy");
            cache[type] = info;
            return info;
        }

        static MethodInfo Find(Type type, string name)
        {
            foreach (MethodInfo m in Methods(type, name))
            {
                if (m.GetParameters().Length == 0)
                    return m;
            }
            return null;
        }

        // The methods of that name, most derived class first, any visibility; the engine's own
        // base classes are not searched.
        public static List<MethodInfo> Methods(Type type, string name)
        {
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition)
                        list.Add(m);
                }
            }
            return list;
        }
    }
}
