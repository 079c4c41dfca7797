using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Privador
{
    /// <summary>
    /// Game event bus. QueueEvent stores an event, and Update hands the events queued before that
    /// frame to the listeners of their exact type, in order. An event queued by a listener waits
    /// for the next frame. The bus outlives scene loads; listeners remove themselves. A listener added again while
    /// registered is kept once (TeamSession registers in its constructor and again from SessionManager.Awake).
    /// </summary>
    public class EventManager : SingleTon<EventManager>
    {
        public delegate void EventDelegate<T>(T e) where T : GameEvent;

        private readonly Dictionary<Type, Delegate> _listeners = new Dictionary<Type, Delegate>();
        private readonly Queue<GameEvent> _queue = new Queue<GameEvent>();

        public void AddListener<T>(EventDelegate<T> listener) where T : GameEvent
        {
            Delegate current;
            _listeners.TryGetValue(typeof(T), out current);
            if (current != null && Array.IndexOf(current.GetInvocationList(), listener) >= 0) return;
            _listeners[typeof(T)] = Delegate.Combine(current, listener);
        }

        public void RemoveListener<T>(EventDelegate<T> listener) where T : GameEvent
        {
            Delegate current;
            if (_listeners.TryGetValue(typeof(T), out current))
            {
                _listeners[typeof(T)] = Delegate.Remove(current, listener);
            }
        }

        public void QueueEvent(GameEvent e)
        {
            _queue.Enqueue(e);
        }

        void Awake()
        {
            DoNotDestroyOnLoad = true;
        }

        void Update()
        {
            for (int count = _queue.Count; count > 0; count--)
            {
                GameEvent e = _queue.Dequeue();
                Delegate listeners;
                if (_listeners.TryGetValue(e.GetType(), out listeners) && listeners != null)
                {
                    try
                    {
                        listeners.DynamicInvoke(e);
                    }
                    catch (TargetInvocationException ex)
                    {
                        ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                    }
                }
            }
        }
    }
}
