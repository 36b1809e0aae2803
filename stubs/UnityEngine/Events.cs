// Stand-in for the Unity engine (not Unity): UnityEvents. Listeners wired in a scene, as the
// Inspector does (host: AddPersistentListener), are kept apart from those added by code:
// RemoveAllListeners leaves them, Instantiate copies them pointing at the copies, and Invoke runs
// them first.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal sealed class PersistentCall { public Object target; public string method; public object argument; public bool dynamic; }
        internal List<PersistentCall> persistent = new List<PersistentCall>();

        /// <summary>host: a listener as the Inspector wires it: a method of target, called with
        /// argument, or with the event's own value when dynamic.</summary>
        public void AddPersistentListener(Object target, string method, object argument = null, bool dynamic = false) =>
            persistent.Add(new PersistentCall { target = target, method = method, argument = argument, dynamic = dynamic });

        internal UnityEventBase CloneMapped(Func<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.persistent = persistent.Select(p => new PersistentCall
                { target = map(p.target), method = p.method, argument = p.argument, dynamic = p.dynamic }).ToList();
            return copy;
        }

        protected void InvokePersistent(object value)
        {
            foreach (var call in persistent.ToList())
            {
                if (call.target == null) continue;
                bool withArg = call.dynamic || call.argument != null;
                var method = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(m => m.Name == call.method && m.GetParameters().Length == (withArg ? 1 : 0));
                if (method == null) throw new MissingMethodException(call.target.GetType().Name, call.method);
                object arg = call.dynamic ? value : call.argument;
                try { method.Invoke(call.target, withArg ? new[] { Engine.Convert(arg, method.GetParameters()[0].ParameterType) } : null); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (var c in calls.ToList()) c();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();
        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0);
            foreach (var c in calls.ToList()) c(arg0);
        }
    }
}
