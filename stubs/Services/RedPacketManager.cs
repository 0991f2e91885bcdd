// Stand-in for the cash red-packet SDK and its server: there is no cash to give, so no red packet ever comes and a withdrawal is refused through the listener.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.RedPacket
{
    /// <summary>What the red-packet SDK tells the game.</summary>
    public interface IRedPacketListener
    {
        /// <summary>A check found no red packet to give.</summary>
        void OnNoRedPacket();

        /// <summary>The answer to a withdrawal of <paramref name="money"/>.</summary>
        void OnCashOutResult(bool success, int money, string message);
    }

    public class RedPacketManager
    {
        public const string CashOutRefused = "No cash can be withdrawn.";

        private IRedPacketListener listener;
        private Text cashText;

        static RedPacketManager()
        {
            EngineHost.Resetting += () =>
            {
                Instance = new RedPacketManager();
                IsInitSuccess = false;
            };
        }

        public static RedPacketManager Instance { get; private set; } = new RedPacketManager();

        public static bool IsInitSuccess { get; private set; }

        public bool isHaveRedCash => false;

        /// <summary>Whether a red packet is open on screen; none ever is.</summary>
        public bool IsClickOpen => false;

        public float playerMoney { get; private set; }

        /// <summary>Run when the red-packet envelope closes; it never opens here.</summary>
        public Action CloseRedEnvelopeAction { get; set; }

        public float WaitOpenTriggerInterval { get; private set; }
        public int MaxCashLimit { get; private set; }
        public bool LogOpen { get; private set; }
        public string GetRedPacketTips { get; private set; }
        public long FirstWaitSeconds { get; private set; }
        public long IntervalSeconds { get; private set; }

        /// <summary>The SDK's hidden text of the player's cash.</summary>
        public Text cashNum
        {
            get
            {
                if (cashText == null)
                {
                    var go = new GameObject("RedPacketCash");
                    go.SetActive(false);
                    cashText = go.AddComponent<Text>();
                }
                cashText.text = playerMoney.ToString("0.##");
                return cashText;
            }
        }

        public void Init(IRedPacketListener listener, long firstWaitSeconds, long intervalSeconds)
        {
            this.listener = listener;
            FirstWaitSeconds = firstWaitSeconds;
            IntervalSeconds = intervalSeconds;
            IsInitSuccess = true;
        }

        public void SetWaitOpenTriggerInterval(float seconds) => WaitOpenTriggerInterval = seconds;

        public void SetMaxCashLimit(int limit) => MaxCashLimit = limit;

        public void IsOpenLog(bool open) => LogOpen = open;

        public void SetGetRedPacketTips(string tips) => GetRedPacketTips = tips;

        public void SetPlayerMoney(float money) => playerMoney = money;

        /// <summary>Shows the SDK's floating red-packet button; there is no SDK screen here.</summary>
        public void Show()
        {
        }

        /// <summary>Asks the server for a red packet: there is none.</summary>
        public void CheckRedPacket() => listener?.OnNoRedPacket();

        public void ResetRedTriggerTimer()
        {
        }

        /// <summary>Opens the red packet at hand; there is none.</summary>
        public void OpenRedPacket()
        {
        }

        /// <summary>Would tell that a red packet of <paramref name="money"/> was opened; there is no SDK screen here.</summary>
        public void ShowHaveOpen(float money)
        {
        }

        /// <summary>The red-packet button was pressed; with no red packet nothing opens.</summary>
        public void GetADHandler(bool byClick)
        {
        }

        /// <summary>The cash button was pressed; with no cash nothing opens.</summary>
        public void GetCashHandler()
        {
        }

        /// <summary>Asks for the withdrawal history; the server does not answer.</summary>
        public void RequestCashRecord(bool show)
        {
        }

        /// <summary>Asks to withdraw <paramref name="money"/>: refused.</summary>
        public void OpenCashTips(int money) => listener?.OnCashOutResult(false, money, CashOutRefused);
    }
}
