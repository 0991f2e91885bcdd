using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    /// <summary>
    /// Delayed, looped and chained actions, timed by the frame time that Tick receives. Each task
    /// may belong to a named group so that its owner can stop the group.
    /// </summary>
    public class TaskQueueManager
    {
        /// <summary>
        /// One scheduled action: runs when its wait is over, and again every interval if it loops.
        /// </summary>
        private class Task
        {
            public string Group;
            public float Remaining;
            public Action Action;
            public Func<float> Interval;
            public bool Stopped;
        }

        private readonly List<Task> _tasks = new List<Task>();

        /// <summary>
        /// A chain of actions in the given group, each run a set time after the one before it.
        /// </summary>
        public TaskQueue Create(string groupName)
        {
            return new TaskQueue(this, groupName);
        }

        public void DelayAction(Action action, float delaySeconds, string groupName = null)
        {
            Add(action, delaySeconds, null, groupName);
        }

        /// <summary>
        /// Runs the first action now and the complete action after the delay.
        /// </summary>
        public void DelayAction(Action action, Action completeAction, float delaySeconds, string groupName = null)
        {
            if (action != null)
            {
                action();
            }
            Add(completeAction, delaySeconds, null, groupName);
        }

        public void LoopAction(Action action, float intervalSeconds, bool runAtOnce = false, string groupName = null)
        {
            LoopAction(action, () => intervalSeconds, runAtOnce, groupName);
        }

        /// <summary>
        /// Runs the action every interval, asking for the next interval each time, until its group
        /// is stopped.
        /// </summary>
        public void LoopAction(Action action, Func<float> interval, bool runAtOnce = false, string groupName = null)
        {
            if (runAtOnce)
            {
                action();
            }
            Add(action, interval(), interval, groupName);
        }

        public void StopGroup(string groupName)
        {
            foreach (Task task in _tasks)
            {
                if (task.Group == groupName)
                {
                    task.Stopped = true;
                }
            }
            _tasks.RemoveAll(task => task.Stopped);
        }

        public void Tick(float deltaTimeInSecond)
        {
            // Tasks added while running wait for the next frame.
            foreach (Task task in _tasks.ToArray())
            {
                if (task.Stopped)
                {
                    continue;
                }
                task.Remaining -= deltaTimeInSecond;
                if (task.Remaining > 0)
                {
                    continue;
                }
                if (task.Interval == null)
                {
                    task.Stopped = true;
                }
                else
                {
                    task.Remaining += Math.Max(task.Interval(), 0.001f);
                }
                try
                {
                    task.Action?.Invoke();
                }
                catch (Exception ex)
                {
                    LogManager.LogException(ex);
                }
            }
            _tasks.RemoveAll(task => task.Stopped);
        }

        internal void Add(Action action, float delaySeconds, Func<float> interval, string groupName)
        {
            _tasks.Add(new Task { Action = action, Remaining = delaySeconds, Interval = interval, Group = groupName });
        }

        /// <summary>
        /// Builder of a chain: each added action waits its delay after the previous one, and the
        /// action given to Start runs right after the last.
        /// </summary>
        public class TaskQueue
        {
            private readonly TaskQueueManager _manager;
            private readonly string _groupName;
            private readonly List<KeyValuePair<Action, float>> _steps = new List<KeyValuePair<Action, float>>();

            internal TaskQueue(TaskQueueManager manager, string groupName)
            {
                _manager = manager;
                _groupName = groupName;
            }

            public TaskQueue AddTaskQueue(Action action, float delaySeconds)
            {
                _steps.Add(new KeyValuePair<Action, float>(action, delaySeconds));
                return this;
            }

            public void Start(Action completeAction = null)
            {
                RunStep(0, completeAction);
            }

            private void RunStep(int index, Action completeAction)
            {
                if (index >= _steps.Count)
                {
                    completeAction?.Invoke();
                    return;
                }
                KeyValuePair<Action, float> step = _steps[index];
                _manager.Add(() =>
                {
                    step.Key?.Invoke();
                    RunStep(index + 1, completeAction);
                }, step.Value, null, _groupName);
            }
        }
    }
}
