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

        internal void InvokeAll()
        {
            foreach (Delegate call in calls.ToArray())
            {
                try { call.DynamicInvoke(); }
                catch (TargetInvocationException e) { Engine.LogException(e.InnerException); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { InvokeAll(); }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        /// <summary>A call that takes no argument, as the editor can wire one.</summary>
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke(T0 arg0) { InvokeAll(); }
    }
}
