using System;
using System.Collections.Generic;

namespace CoreFramework
{
    /// <summary>
    /// Base of every message. Listeners register by message type; Notify reaches every listener of
    /// the message's type, also when the message is null.
    /// </summary>
    public class TMessage
    {
        static readonly Dictionary<Type, List<KeyValuePair<Delegate, Action<TMessage>>>> listeners = new Dictionary<Type, List<KeyValuePair<Delegate, Action<TMessage>>>>();

        public static void AddListener<T>(Action<T> listener) where T : TMessage
        {
            List<KeyValuePair<Delegate, Action<TMessage>>> list;
            if (!listeners.TryGetValue(typeof(T), out list))
            {
                listeners[typeof(T)] = list = new List<KeyValuePair<Delegate, Action<TMessage>>>();
            }
            list.Add(new KeyValuePair<Delegate, Action<TMessage>>(listener, msg => listener((T)msg)));
        }

        public static void RemoveListener<T>(Action<T> listener) where T : TMessage
        {
            List<KeyValuePair<Delegate, Action<TMessage>>> list;
            if (listeners.TryGetValue(typeof(T), out list))
            {
                int index = list.FindIndex(pair => pair.Key.Equals(listener));
                if (index >= 0)
                {
                    list.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Reaches the listeners of the message's own type (T when the message is null). isLog: also
        /// writes the message type to the log (callers pass true for session and system events);
        /// delivery is the same either way.
        /// </summary>
        public static void Notify<T>(T msg, bool isLog = false) where T : TMessage
        {
            Type type = msg == null ? typeof(T) : msg.GetType();
            if (isLog)
            {
                Debuger.Log("TMessage Notify " + type.Name);
            }
            List<KeyValuePair<Delegate, Action<TMessage>>> list;
            if (!listeners.TryGetValue(type, out list))
            {
                return;
            }
            foreach (var pair in list.ToArray())
            {
                pair.Value(msg);
            }
        }
    }
}
