/*
 * Stand-in for Unity's events (UnityEngine.Events, not Unity). The listeners the host adds stand
 * for the calls wired in the editor, so Instantiate copies them, pointed at the copied objects.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        internal UnityEventBase Copy(Dictionary<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)MemberwiseClone();
            copy.calls = calls.ConvertAll(call =>
                call.Target is Object target && map.TryGetValue(target, out Object moved)
                    ? Delegate.CreateDelegate(call.GetType(), moved, call.Method) : call);
            return copy;
        }

        // A call with no parameter takes none of the event's arguments.
        internal void InvokeAll(object[] args)
        {
            foreach (Delegate call in calls.ToArray())
            {
                try { call.DynamicInvoke(call.Method.GetParameters().Length == 0 ? null : args); }
                catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { InvokeAll(null); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        /// <summary>A call that takes no argument, as the editor can wire one.</summary>
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
    }
}
