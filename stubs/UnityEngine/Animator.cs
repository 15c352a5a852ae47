// Stand-in for UnityEngine: Animator, playing the states that the host gives it (triggers, bools, events, roll moves).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string stateName;

        internal AnimatorStateInfo(string stateName)
        {
            this.stateName = stateName;
        }

        public bool IsName(string name)
        {
            return stateName == name;
        }
    }

    // A state as the scene's animator controller has it: host data, shared by clones.
    public class AnimatorState
    {
        public readonly string name;
        public readonly int layer;
        public readonly float length;
        public readonly string next;
        internal readonly List<KeyValuePair<string, float>> events = new List<KeyValuePair<string, float>>();
        internal Vector3 move;
        internal bool moves;

        internal AnimatorState(string name, int layer, float length, string next)
        {
            this.name = name;
            this.layer = layer;
            this.length = length;
            this.next = next;
        }

        // The method is sent to the animator's GameObject when the state's time reaches time.
        public AnimatorState Event(string method, float time)
        {
            int i = 0;
            while (i < events.Count && events[i].Value <= time)
                i++;
            events.Insert(i, new KeyValuePair<string, float>(method, time));
            return this;
        }

        // Moves the transform's localPosition by localDelta over the state's length, exactly at the end.
        public AnimatorState Move(Vector3 localDelta)
        {
            move = localDelta;
            moves = true;
            return this;
        }
    }

    public class Animator : Behaviour
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        // (animator, layer, state) each time a state is entered.
        public static event Action<Animator, int, string> StateEntered;

        internal List<AnimatorState> states = new List<AnimatorState>();
        readonly SortedDictionary<int, Layer> layers = new SortedDictionary<int, Layer>();

        class Layer
        {
            public AnimatorState current;
            public float time;
            public int nextEvent;
            public int entries;
            public bool finished;
            public bool entry;
            public Vector3 moveStart;
        }

        // The first state added on a layer is its entry state (current at once, without events).
        public AnimatorState AddState(string name, int layer = 0, float length = 0f, string next = null)
        {
            AnimatorState state = new AnimatorState(name, layer, length, next);
            AddState(state);
            return state;
        }

        void AddState(AnimatorState state)
        {
            states.Add(state);
            if (!layers.ContainsKey(state.layer))
            {
                Layer l = new Layer();
                l.current = state;
                l.nextEvent = int.MaxValue;
                l.entry = true;
                layers[state.layer] = l;
            }
        }

        // A clone gets the same states, starting from the entry states.
        internal void CopyStates(Animator source)
        {
            foreach (AnimatorState state in source.states)
                AddState(state);
        }

        // Deterministic, and the name can be found again from the hash.
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash ^= c;
                hash *= 16777619;
            }
            int result = unchecked((int)hash);
            names[result] = name;
            return result;
        }

        public void SetTrigger(int id)
        {
            Play(NameOf(id));
        }

        public void ResetTrigger(int id)
        {
        }

        // true plays the state of that name; false does nothing.
        public void SetBool(int id, bool value)
        {
            if (value)
                Play(NameOf(id));
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Layer l;
            if (layers.TryGetValue(layerIndex, out l) && l.current != null)
                return new AnimatorStateInfo(l.current.name);
            return new AnimatorStateInfo("");
        }

        static string NameOf(int id)
        {
            string name;
            return names.TryGetValue(id, out name) ? name : null;
        }

        // Enters (or restarts) the state of that name on its layer; unknown names are ignored.
        void Play(string name)
        {
            if (name == null)
                return;
            foreach (AnimatorState state in states.ToArray())
            {
                if (state.name == name)
                    Enter(state);
            }
        }

        void Enter(AnimatorState state)
        {
            Layer l = layers[state.layer];
            l.current = state;
            l.time = 0f;
            l.nextEvent = 0;
            l.entries++;
            l.finished = false;
            l.entry = false;
            l.moveStart = transform.localPosition;
            StateEntered?.Invoke(this, state.layer, state.name);
        }

        // The animator-time phase of a frame.
        internal void Advance(float deltaTime)
        {
            foreach (int index in new List<int>(layers.Keys))
            {
                Layer l = layers[index];
                AnimatorState state = l.current;
                int entries = l.entries;
                l.time += deltaTime;

                if (state.moves && !l.finished && !l.entry)
                {
                    float t = state.length <= 0f ? 1f : Mathf.Min(l.time / state.length, 1f);
                    transform.localPosition = l.moveStart + state.move * t;
                }
                if (l.time >= state.length - 0.0001f)
                    l.finished = true;

                while (l.nextEvent < state.events.Count && state.events[l.nextEvent].Value <= l.time + 0.0001f)
                {
                    string method = state.events[l.nextEvent].Key;
                    l.nextEvent++;
                    gameObject.SendMessage(method);
                    if (l.entries != entries || isDestroyed)
                        break;
                }
                if (isDestroyed)
                    return;
                if (l.entries == entries && l.finished && state.next != null)
                {
                    foreach (AnimatorState nextState in states)
                    {
                        if (nextState.layer == index && nextState.name == state.next)
                        {
                            Enter(nextState);
                            break;
                        }
                    }
                }
            }
        }
    }
}
