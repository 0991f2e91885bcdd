/*
 * Creates and owns one instance of each shared service (data, GUID generation, local and
 * centre-server clocks, HTTP, task queue, daily refresh, countdown and timer) and exposes them as
 * properties that only this class sets. The constructor only builds the services. InitAsync must
 * then run as a coroutine to initialise the resource manager, the GUID generator and data
 * registration in that order. Tick passes each frame's delta on to the time-driven services, and
 * OnHumanLogout forwards the logout to both daily-refresh managers.
 */
using System;
using System.Collections;

namespace com.bribevex.Common
{
    /// <summary>
    /// 用于管理项目的通用系统
    /// </summary>
    public class CommonManager : Singleton<CommonManager>
    {
        //================================================================================
        // Properties
        //================================================================================
        public DataManager DataManager { get; private set; }
        public GuidGenerator GuidGenerator { get; private set; }

        public SystemTimeManager SystemTimeManager { get; private set; }
        public CentreServerSystemTimeManager CentreServerSystemTimeManager { get; private set; }

        public HttpManager HttpManager { get; private set; }
        
        public TaskQueueManager TaskQueueManager { get; private set; }

        public DailyRefreshTimeManager DailyRefreshTimeManager { get; private set; }

        public CentreServerDailyRefreshTimeManager CentreServerDailyRefreshTimeManager { get; private set; }

        public CountDownTimeManager CountDownTimeManager { get; private set; }

        public TimerTimeManager TimerTimeManager { get; private set; }
        //================================================================================
        // Lifecycle
        //================================================================================
        public CommonManager()
        {
            // An exception from any constructor here is logged and swallowed, so every property
            // assigned after the failing one stays null.
            try
            {
                DataManager = new DataManager();
                GuidGenerator = new GuidGenerator();

                SystemTimeManager = new SystemTimeManager();
                CentreServerDailyRefreshTimeManager = new CentreServerDailyRefreshTimeManager();
                CentreServerSystemTimeManager = new CentreServerSystemTimeManager();

                HttpManager = new HttpManager();
                
                TaskQueueManager = new TaskQueueManager();
                DailyRefreshTimeManager = new DailyRefreshTimeManager();

                // These two are taken from their shared singletons rather than constructed, so
                // other code reaching them through Singleton<T>.Instance sees the same objects.
                CountDownTimeManager = Singleton<CountDownTimeManager>.Instance;
                TimerTimeManager = Singleton<TimerTimeManager>.Instance;
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex);
            }
        }

        /// <summary>
        /// Each step finishes before the next starts. The resource manager's coroutine is awaited
        /// first, GUID setup is synchronous, and DataManager registration is awaited last. The
        /// coroutine ends only when all three are done.
        /// </summary>
        public IEnumerator InitAsync()
        {
            yield return SDK.ResourceManager.Instance.InitAsync();

            // GUID 生成器
            GuidGenerator.Init();

            // 数据管理器
            yield return DataManager.RegisterAsync();
        }

        /// <summary>
        /// 角色登出后。就刷新
        /// </summary>
        public void OnHumanLogout()
        {
            // The local and centre-server daily-refresh managers are both notified, local first.
            DailyRefreshTimeManager.OnHumanLogout();
            CentreServerDailyRefreshTimeManager.OnHumanLogout();
        }

        /// <summary>
        /// The two system-time managers advance first in each frame, then countdowns, timers and
        /// the task queue. The daily-refresh managers take no delta and tick last.
        /// </summary>
        public void Tick(float deltaTimeInSecond)
        {
            SystemTimeManager.Tick(deltaTimeInSecond);
            CentreServerSystemTimeManager.Tick(deltaTimeInSecond);

            CountDownTimeManager.Tick(deltaTimeInSecond);
            TimerTimeManager.Tick(deltaTimeInSecond);
            TaskQueueManager.Tick(deltaTimeInSecond);
            DailyRefreshTimeManager.Tick();
            CentreServerDailyRefreshTimeManager.Tick();
        }
    }
}
