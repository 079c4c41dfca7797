/*
 * Keeps one persistent UIHelper that ticks a list of SimpleTimer objects every frame. Each timer
 * is tied to a Unity Object, so a caller starts a countdown with StartTimer and later reads the
 * remaining time by passing the same object to GetTimeLeft. Each frame, Update first drops a
 * stopped or finished timer and then advances the remaining ones.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Privador.UI
{
    public class UIHelper : MonoBehaviour
    {
        private static  UIHelper _instance = null;
        public List<SimpleTimer> timers = new List<SimpleTimer>();

        public static UIHelper Instance
        {
            get
            {
                return _instance;
            }
        }

        void Awake()
        {
            // The first instance becomes the shared one and survives scene loads. A later copy
            // destroys its own GameObject.
            if (_instance == null)
            {
                _instance = this;
            }else if (_instance != this)
            {
                Destroy(gameObject);
            }

            DontDestroyOnLoad(gameObject);
        }
        void Update()
        {
            if(timers.Count > 0)
            {
                RemoveFinishedTimers();
                UpdateTimers();
            }
        }

        void UpdateTimers()
        {
            foreach (SimpleTimer timer in timers)
            {
                timer.Update();
            }
        }

        void RemoveFinishedTimers()
        {
            foreach (SimpleTimer timer in timers)
            {
                if(timer.IsStopped() ||  timer.IsFinished())
                {
                    // The break is required because removing from the list and then continuing the
                    // foreach would throw. As a result, at most one timer is dropped per frame.
                    timers.Remove(timer);
                    break;
                }
            }
        }

        public void StartTimer(float time, Object obj)
        {
            SimpleTimer timer = new SimpleTimer(time, obj);
            timer.StartTimer();
            if(timers.Contains(timer) == false)
                timers.Add(timer);
        }

        public float GetTimeLeft(Object obj)
        {
            // The first timer in list order whose object matches by == gives the answer. When
            // nothing matches, which includes a timer that has already been removed, the method
            // returns 0.
            foreach (SimpleTimer timer in timers)
            {
                if(timer.AssosiatedObj == obj)
                    return timer.GetTimeLeft();
            }
            return 0;
        }
    }
}
