/*
 * Process-wide publish/subscribe keyed by EventName. Listen and Add append a callback to that
 * event's list; the same callback added twice is invoked twice. Trigger calls the listeners in
 * registration order and passes the same ArrayList to every one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.Event
{
    public class EventRouterSingle : Singleton<EventRouterSingle>
    {
        private Dictionary<EventName, List<Action<ArrayList>>> _map = new Dictionary<EventName, List<Action<ArrayList>>>();
        /// <summary>
        /// 把接口移进来
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="callback"></param>
        public void Listen(EventName eventName, Action<ArrayList> callback)
        {
            Add(eventName, callback);
        }


        public void Add(EventName eventName, Action<ArrayList> callback)
        {
            if (!_map.ContainsKey(eventName))
            {
                // The warning is logged only when an event gets its first listener, not for later
                // ones.
                Debug.LogWarning("监听[" + eventName + "]成功");
                var callbacks = new List<Action<ArrayList>>();
                callbacks.Add(callback);
                _map.Add(eventName, callbacks);
            }
            else
            {
                _map[eventName].Add(callback);
            }
        }

        public void Trigger(EventName eventName, ArrayList actionParam = null)
        {
            if (_map.ContainsKey(eventName))
            {
                // Iterating over a copy means callbacks that add listeners during dispatch do not
                // break the loop. Listeners added that way first run on the next Trigger.
                foreach (var action in _map[eventName].ToArray())
                {
                    // Delegates whose Target is null, such as those bound to static methods, are
                    // skipped and never invoked.
                    if (action.Target != null)
                    {
                        action(actionParam);
                    }
                }
            }
            else
            {
                // Triggering an event with no listeners only logs an error and does nothing else.
                Debug.LogError("还没有监听:" + eventName);
            }
        }

    }
}
