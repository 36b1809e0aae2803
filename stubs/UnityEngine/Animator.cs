// Stand-in for the Unity engine (not Unity): the Animator. It moves nothing on screen; it keeps
// the current state of each layer, its parameters and speed, and runs what the controller's
// animation data declares: state lengths, the state that follows, transitions on parameters,
// animation events (a method sent to the animator's object at a time in the state) and
// StateMachineBehaviours (entered at the animator's next update, as in Unity, so a Play inside
// OnStateEnter does not recurse). The player declares controllers with AnimatorController.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    /// <summary>host: the animation data of a controller, as the player declares it.</summary>
    public sealed class AnimatorController : RuntimeAnimatorController
    {
        internal sealed class StateDef
        {
            public string name; public int layer; public float length; public string next;
            public readonly List<(float time, string method, object arg)> events = new List<(float, string, object)>();
            public readonly List<Type> behaviours = new List<Type>();
        }
        internal sealed class TransitionDef { public string from, to, parameter; public bool value; }

        internal readonly List<StateDef> states = new List<StateDef>();
        internal readonly List<TransitionDef> transitions = new List<TransitionDef>();

        public AnimatorController(string name) { this.name = name; }

        /// <summary>A state; the first state of a layer is its default. next follows when it ends
        /// (its own name loops it; null holds it on its last frame).</summary>
        public AnimatorController State(string name, float length = 1f, int layer = 0, string next = null)
        {
            states.Add(new StateDef { name = name, layer = layer, length = length, next = next });
            return this;
        }
        /// <summary>An animation event: method is sent to the animator's object at time in the state.</summary>
        public AnimatorController Event(string state, float time, string method, object arg = null)
        {
            Find(state).events.Add((time, method, arg));
            return this;
        }
        public AnimatorController Behaviour<T>(string state) where T : StateMachineBehaviour
        {
            Find(state).behaviours.Add(typeof(T));
            return this;
        }
        /// <summary>From state (null: any) to another when a trigger is set or a bool has value.</summary>
        public AnimatorController Transition(string from, string to, string parameter, bool value = true)
        {
            transitions.Add(new TransitionDef { from = from, to = to, parameter = parameter, value = value });
            return this;
        }

        StateDef Find(string name) => states.First(s => s.name == name);
        internal StateDef Find(int layer, string name) =>
            states.FirstOrDefault(s => s.name == name && (layer < 0 || s.layer == layer));
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public int nameHash => Animator.StringToHash(name ?? "");
        public float length { get; internal set; }
        public bool IsName(string n) => n == name;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public sealed class Animator : Behaviour
    {
        [Serializable]
        internal sealed class LayerState { public string state; public float time, length = 1f, lastEvent = -1f; public bool entered = true; }

        AnimatorController controller;
        Dictionary<int, LayerState> layers = new Dictionary<int, LayerState>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        HashSet<string> triggers = new HashSet<string>();
        [NonSerialized] Dictionary<(string, Type), StateMachineBehaviour> behaviourInstances;
        public float speed = 1f;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            set
            {
                controller = value as AnimatorController;
                layers = new Dictionary<int, LayerState>();
                foreach (var first in controller.states.GroupBy(s => s.layer).Select(g => g.First()))
                    layers[first.layer] = new LayerState { state = first.name, length = first.length };
            }
        }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        public bool HasState(int layerIndex, int stateID) =>
            controller != null && controller.states.Any(s => s.layer == layerIndex && StringToHash(s.name) == stateID);

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            var s = controller?.states.FirstOrDefault(x => StringToHash(x.name) == stateNameHash && (layer < 0 || x.layer == layer));
            if (s == null) Debug.LogWarning($"Animator.GotoState: State could not be found ({name})");
            else Play(s.name, layer, normalizedTime);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            var def = controller?.Find(layer, stateName);
            if (controller != null && def == null)
            {
                Debug.LogWarning($"Animator.GotoState: State could not be found: {stateName} ({name})");
                return;
            }
            int l = def?.layer ?? Math.Max(layer, 0);
            if (!layers.TryGetValue(l, out var ls)) layers[l] = ls = new LayerState();
            if (ls.state == stateName && float.IsNegativeInfinity(normalizedTime)) return;
            Enter(l, stateName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        }

        void Enter(int layer, string stateName, float normalizedTime)
        {
            var ls = layers[layer];
            var def = controller?.Find(layer, stateName);
            ls.state = stateName;
            ls.length = def?.length ?? 1f;
            ls.time = normalizedTime * ls.length;
            ls.lastEvent = ls.time - 1e-6f;
            ls.entered = false;
        }

        StateMachineBehaviour Behaviour(string state, Type type)
        {
            behaviourInstances ??= new Dictionary<(string, Type), StateMachineBehaviour>();
            if (!behaviourInstances.TryGetValue((state, type), out var b))
                behaviourInstances[(state, type)] = b = (StateMachineBehaviour)ScriptableObject.CreateInstance(type);
            return b;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            layers.TryGetValue(layerIndex, out var ls)
                ? new AnimatorStateInfo { name = ls.state, length = ls.length }
                : new AnimatorStateInfo();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetTrigger(string name) => triggers.Add(name);

        /// <summary>host: the current state of each layer, and the bools that are on.</summary>
        public string Describe() =>
            string.Join(", ", layers.OrderBy(l => l.Key).Where(l => l.Value.state != null).Select(l => (l.Key > 0 ? $"[{l.Key}]" : "") + l.Value.state))
            + string.Concat(bools.Where(b => b.Value).Select(b => " " + b.Key));

        /// <summary>Runs one frame: events that fall in it, the state that follows, transitions.</summary>
        internal void Advance(float dt)
        {
            if (!enabled || controller == null) return;
            foreach (var layer in layers.Keys.ToList())
            {
                var ls = layers[layer];
                var def = controller.Find(layer, ls.state);
                if (def == null) continue;
                if (!ls.entered)
                {
                    ls.entered = true;
                    foreach (var type in def.behaviours)
                        Behaviour(def.name, type).OnStateEnter(this, GetCurrentAnimatorStateInfo(layer), layer);
                    if (destroyed) return;
                    if (ls.state != def.name) continue;
                }
                float end = ls.time + dt * speed;
                foreach (var e in def.events.Where(e => e.time > ls.lastEvent && e.time <= end).ToList())
                {
                    Engine.SendMessage(gameObject, e.method, e.arg, SendMessageOptions.RequireReceiver);
                    if (destroyed || ls.state != def.name) break;
                }
                if (destroyed) return;
                if (ls.state != def.name) continue;
                ls.time = Math.Min(end, ls.length);
                ls.lastEvent = end;
                if (speed > 0 && end >= ls.length && def.next != null) Enter(layer, def.next, 0f);
                var tr = controller.transitions.FirstOrDefault(t => (t.from == null || t.from == ls.state) && t.to != ls.state
                    && (triggers.Contains(t.parameter) || bools.TryGetValue(t.parameter, out var b) && b == t.value));
                if (tr != null) { triggers.Remove(tr.parameter); Enter(layer, tr.to, 0f); }
            }
        }
    }
}
