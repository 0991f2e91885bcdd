using System;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.GuangBo
{
    /// <summary>
    /// The broadcast queue: the default channel's broadcasts of the client_guangbo table, each
    /// played in the column when its time comes (see GuangBoInfo.IsTimeUp), one after the other,
    /// the highest Priority first. Nothing plays until PlayGuangBo; StopGuangBo pauses the queue.
    /// </summary>
    public class GuangBoModel : Singleton<GuangBoModel>, IModelSingleton
    {
        /// <summary>Filled from the table by TableTemplateClientGuangbo.InitData.</summary>
        public readonly List<GuangBoInfo> DefaultChannelGuangBoInfos = new List<GuangBoInfo>();

        /// <summary>Whether the queue plays (PlayGuangBo) or is paused (StopGuangBo).</summary>
        public bool IsPlaying { get; private set; }

        /// <summary>The broadcast in the column now, or null.</summary>
        public GuangBoInfo CurrentGuangBo { get; private set; }

        private float _currentSecondsLeft;

        /// <summary>Lets the queue play, and plays the next broadcast due if the column is free.</summary>
        public void PlayGuangBo()
        {
            IsPlaying = true;
            PlayNext();
        }

        /// <summary>Pauses the queue and hides the column.</summary>
        public void StopGuangBo()
        {
            IsPlaying = false;
            CurrentGuangBo = null;
            var column = Singleton<UIModel>.Instance.GuangBoColumn;
            if (column != null)
            {
                column.SetActiveSilent(false);
            }
        }

        private void PlayNext()
        {
            if (!IsPlaying || CurrentGuangBo != null)
            {
                return;
            }
            var now = DateTimeOffset.FromUnixTimeMilliseconds(ManagerMediator.SystemTimeManager.ServerTime).LocalDateTime;
            GuangBoInfo next = null;
            foreach (var info in DefaultChannelGuangBoInfos)
            {
                if (info.IsTimeUp(now) && (next == null || info.Table.Priority > next.Table.Priority))
                {
                    next = info;
                }
            }
            if (next == null)
            {
                return;
            }
            next.LastPlayTime = now;
            CurrentGuangBo = next;
            _currentSecondsLeft = GuangBoDefine.PlaySeconds;
            Singleton<GuangBoSignalManager>.Instance.GuangBoColumnSignal.Dispatch(next.Content);
        }

        public void Init() { }

        public void Clear()
        {
            DefaultChannelGuangBoInfos.Clear();
            CurrentGuangBo = null;
        }

        /// <summary>Reads the broadcasts of the client_guangbo table afresh.</summary>
        public void OnLoadData()
        {
            DefaultChannelGuangBoInfos.Clear();
            TableTemplateClientGuangbo.InitData();
        }

        public void OnHumanLoginBefore() { }

        public void OnHumanLogin() { }

        public void OnHumanLoginAfter() { }

        public void AfterEnterHallScene() { }

        /// <summary>Frees the column when its broadcast is done and plays the next one due.</summary>
        public void Tick(float deltaTimeInSecond)
        {
            if (CurrentGuangBo != null)
            {
                _currentSecondsLeft -= deltaTimeInSecond;
                if (_currentSecondsLeft > 0)
                {
                    return;
                }
                CurrentGuangBo = null;
            }
            PlayNext();
        }
    }
}
