/*
 * Gathers the game's signals into one singleton. Commands, views and services each get a nested
 * holder that is created once with the manager. Every signal inside is a readonly instance, so the
 * field itself cannot be swapped out from under its listeners. Callers dispatch through these
 * shared instances, either through Singleton<IdiomSignalManager>.Instance or through an injected
 * manager reference.
 */
using com.bribevex.Common;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game.Idiom
{
	public class IdiomStartSignal : Signal { }
	/// <summary>
	/// These are signal types with no payload and with one int payload; the command holder keeps an
	/// instance of the latter.
	/// </summary>
	public class GetStarSignal : Signal<int> { }

	public class IdiomSignalManager : Singleton<IdiomSignalManager>
	{
		public readonly CommandManager CommandSignalManager = new CommandManager();
		public readonly ViewManager ViewSignalManager = new ViewManager();
		public readonly ServiceManager ServiceSignalManager = new ServiceManager();
		public class CommandManager
		{
			public readonly GetStarSignal GetStarSignal = new GetStarSignal();
		}
		public class ViewManager
		{
			/// <summary>
			/// Signals in this holder are typed by payload: Signal&lt;T&gt; passes one argument to
			/// each listener and Signal&lt;T1, T2&gt; passes two, such as the int and bool of
			/// IdiomGuideSignal.
			/// </summary>
			public readonly Signal<UnityEngine.Vector3> IdiomUseEnergySignal = new Signal<UnityEngine.Vector3>();
			public readonly Signal<UnityEngine.Vector3> IdiomInitPlayerSignal = new Signal<UnityEngine.Vector3>();
			public readonly Signal IdiomStartGameSignal = new Signal();
			public readonly Signal IdiomContinueGameSignal = new Signal();
			public readonly Signal IdiomQuitGameSignal = new Signal();

			public readonly Signal IdiomTargetClearSignal = new Signal();
			public readonly Signal<bool> IdiomTargetFingerSignal = new Signal<bool>();

			public readonly Signal<int> IdiomGoNextSignal = new Signal<int>();

			public readonly Signal IdiomRefreshShopSignal = new Signal();

			public readonly Signal<int, bool> IdiomGuideSignal = new Signal<int, bool>();
			public readonly Signal IdiomCommonUIRefreshSignal = new Signal();
			public readonly Signal<int> IdiomGuideDescSignal = new Signal<int>();
			public readonly Signal IdiomFillInTheBlankNextLevelSignal = new Signal();

			/// <summary>
			/// DailyMissionUIView dispatches this after a daily reward is claimed.
			/// </summary>
			public readonly Signal IdiomMainUIRefreshSignal = new Signal();
			public readonly Signal<int> IdiomMainUIChangeBGSignal = new Signal<int>();
			/// <summary>
			/// DailySignUIMediator dispatches this with -3 when the sign-in window's Close trigger
			/// fires.
			/// </summary>
			public readonly Signal<int> IdiomMainUIChangeCatSignal = new Signal<int>();
			/// <summary>
			/// Both red packet refresh signals pass a RedPacketButtonParameter, one for the main
			/// window and one for the fill-in-the-blank window.
			/// </summary>
			public readonly Signal<RedPacketButtonParameter> IdiomMainUIRedPacketRefreshSignal = new Signal<RedPacketButtonParameter>();
			public readonly Signal IdiomFillInTheBlankUIRefreshSignal = new Signal();
			public readonly Signal IdiomFillInTheBlankComboSignal = new Signal();
			public readonly Signal<RedPacketButtonParameter> IdiomFillInTheBlankUIRedPacketRefreshSignal = new Signal<RedPacketButtonParameter>();
			public readonly Signal IdiomFillInTheBlankSuccessUIRefreshSignal = new Signal();
			public readonly Signal IdiomXiuLianInitPanel = new Signal();
			public readonly Signal IdiomFillInTheBlankSuccessGetWordSignal = new Signal();
			public readonly Signal IdiomFillInTheBlankSuccessShowNativeSignal = new Signal();


			public readonly Signal<bool> BallSetPanelShowStatusSignal = new Signal<bool>();

			/// <summary>
			/// 手机奖励
			/// </summary>
			public readonly Signal PhoneRewardSignal = new Signal();

			/// <summary>
			/// 转盘设置金币
			/// </summary>
			public readonly Signal BallTurnSetGoldSignal = new Signal();

			/// <summary>
			/// 转盘
			/// </summary>
			public readonly Signal<float, float> BallTurnStartLotterySignal = new Signal<float, float>();

			/// <summary>
			/// 砖块
			/// </summary>
			public readonly Signal BrickRedPackGainSignal = new Signal();

			/// <summary>
			/// 转盘
			/// </summary>
			public readonly Signal TurnTableSignal = new Signal();

			/// <summary>
			/// 刷新金钱
			/// </summary>
			public readonly Signal<float> MoenyRefreshSignal = new Signal<float>();

			/// <summary>
			/// 更新Target ID
			/// </summary>
			public readonly Signal<int> UpdateTargetIdNum = new Signal<int>();

			/// <summary>
			/// 显示经验条滚动提示语句
			/// </summary>
			public readonly Signal<int, UnityEngine.Vector3> ShowTipsSignal = new Signal<int, UnityEngine.Vector3>();
		}

		/// <summary>
		/// Holds no signals; the manager still creates one instance of it.
		/// </summary>
		public class ServiceManager { }
	}
}
