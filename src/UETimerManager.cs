/*
 * Runs delayed actions without DOTween on a manager GameObject that is created the first time
 * Instance is used. DelayInvoke queues keyed tasks in add_task, and they enter the tasks
 * dictionary at the start of the next Update. Update runs every task whose delay has passed and
 * queues it for removal, and cancellations use the same removal queue. WaitForInvoke offers a
 * coroutine alternative that is cancelled by its handle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRABELIA
{
    /// <summary>
    /// 用于管理不依赖Dotween的简单倒计时的计时器
    /// </summary>
    public class UETimerManager : MonoBehaviour
    {
        private static UETimerManager instance;
        public static UETimerManager Instance
        {
            get
            {
                // A destroyed instance also compares equal to null, so a new GameObject is created
                // in that case.
                if (instance == null)
                    instance = new GameObject("UETimerManager").AddComponent<UETimerManager>();
                return instance;
            }
        }

        private Dictionary<string, TimerTask> tasks = new Dictionary<string, TimerTask>();
        private List<TimerTask> add_task = new List<TimerTask>();
        private List<TimerTask> removed_task = new List<TimerTask>();

        public void DelayInvoke(float delay, Action action)
        {
            DelayInvoke(Guid.NewGuid().ToString(), delay, action);
        }

        //添加延迟任务
        public void DelayInvoke(string key, float delay, Action action)
        {
            TimerTask timerTask = new TimerTask();
            timerTask.key = key;
            timerTask.action = action;
            // The delay is counted from this call, not from when the task reaches the dictionary.
            // A call at 10.0 with delay 2 runs in the first Update where Time.time is at least
            // 12.0.
            timerTask.time = Time.time;
            timerTask.delay_time = delay;

            // Tasks are queued rather than added directly, so actions run inside Update's loop can
            // schedule more tasks without changing the dictionary while it is enumerated.
            add_task.Add(timerTask);
        }

        //取消延迟任务
        public void CancelDelayInvoke(string key)
        {
            // Only tasks already moved into the dictionary are found, and the removal takes effect
            // at the next Update before any task runs.
            if (tasks.ContainsKey(key))
                removed_task.Add(tasks[key]);
        }

        private void Update()
        {
            // Removals are applied before additions and the loop, so a task that ran or was
            // cancelled since the last frame does not run again and its key can be used at once.
            RemoveTask();
            AddTask();
            if (tasks.Count == 0) return;

            foreach (var task in tasks)
            {
                TimerTask timerTask = task.Value;
                if (Time.time - timerTask.time >= timerTask.delay_time)
                {
                    try
                    {
                        if (timerTask.action != null)
                            timerTask.action();
                    }
                    catch (Exception e)
                    {
                        // The exception is logged and the task is still queued for removal, so one
                        // failing action does not stop the others and does not run again.
                        Debug.LogException(e);
                    }
                    finally
                    {
                        removed_task.Add(timerTask);
                    }
                }
            }
        }

        private void AddTask()
        {
            if (add_task.Count > 0)
            {
                foreach (var task in add_task)
                {
                    // For a duplicate key the newer task is logged and dropped, and the existing
                    // task keeps its timing.
                    if (tasks.ContainsKey(task.key))
                    {
                        Debug.LogErrorFormat("已有同一Key的任务");
                        continue;
                    }

                    tasks.Add(task.key, task);
                }

                add_task.Clear();
            }
        }

        private void RemoveTask()
        {
            if (removed_task.Count != 0)
            {
                foreach (var task in removed_task)
                {
                    if (tasks.ContainsKey(task.key))
                        tasks.Remove(task.key);
                }

                removed_task.Clear();
            }
        }

        /// <summary>
        /// 等待一定时间执行操作
        /// </summary>
        /// <param name="time"></param>
        /// <param name="action"></param>
        public Coroutine WaitForInvoke(float time, System.Action action)
        {
            return StartCoroutine(TimeCoroutine(time, action));
        }

        /// <summary>
        /// 取消等待一定时间执行操作
        /// </summary>
        /// <param name="coroutine"></param>
        public void CancelWaitForInvoke(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                Instance.StopCoroutine(coroutine);
                coroutine = null;
            }
        }

        private IEnumerator TimeCoroutine(float time, System.Action action)
        {
            yield return new WaitForSeconds(time);
            if (action != null) action();
        }

        void OnDestroy()
        {
            // Destroying the host object and clearing the static lets the next Instance access
            // build a fresh manager, and pending tasks go with the old one.
            if (instance != null && instance.gameObject != null) Destroy(instance.gameObject);
            instance = null;
        }
    }

    //定时任务
    public class TimerTask
    {
        public string key;
        public Action action;
        public float time;
        public float delay_time;
    }
}
