/*
 * Sets up the idiom context's bindings when the base context calls MapBindings. The first two
 * bindings hand out the singletons that already exist, not new objects, so every context's
 * injections reach the same signal manager and model. The rest pair each idiom screen's view type
 * with its mediator. StrangeIoC then creates that mediator when such a view registers, and a view
 * type missing from this list gets no mediator.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// The idiom context: shares IdiomSignalManager and IdiomModel with every context and gives
    /// each idiom screen its mediator. It has no start work, so IdiomStartSignal runs no command.
    /// </summary>
    public class IdiomContext : SignalMVCSContext<IdiomStartSignal>
    {
        public IdiomContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void MapBindings()
        {
            // ToValue binds the existing Instance, so an injected IdiomSignalManager is the same
            // object as IdiomSignalManager.Instance. CrossContext lets the other contexts inject
            // it too.
            InjectionBinder.Bind<IdiomSignalManager>().ToValue(IdiomSignalManager.Instance).CrossContext();
            InjectionBinder.Bind<IdiomModel>().ToValue(IdiomModel.Instance).CrossContext();

            // Each line maps one view type to one mediator type. Mediators come from this
            // context's injector, so they can receive the cross-context IdiomModel and
            // IdiomSignalManager bound above.
            MediationBinder.Bind<AchievementUIView>().To<AchievementUIMediator>();
            MediationBinder.Bind<DailyMissionUIView>().To<DailyMissionUIMediator>();
            MediationBinder.Bind<DailySignUIView>().To<DailySignUIMediator>();
            MediationBinder.Bind<GameFailUIView>().To<GameFailUIMediator>();
            MediationBinder.Bind<GameWinUIView>().To<GameWinUIMediator>();
            MediationBinder.Bind<GeXingHuaUIView>().To<GeXingHuaUIMediator>();
            MediationBinder.Bind<GetItemUIView>().To<GetItemUIMediator>();
            MediationBinder.Bind<HelpUIView>().To<HelpUIMediator>();
            MediationBinder.Bind<IdiomBuyUIView>().To<IdiomBuyUIMediator>();
            MediationBinder.Bind<IdiomFillInTheBlankUIView>().To<IdiomFillInTheBlankUIMediator>();
            MediationBinder.Bind<IdiomGetSomethingSuccessUIView>().To<IdiomGetSomethingSuccessUIMediator>();
            MediationBinder.Bind<IdiomGetTiLiUIView>().To<IdiomGetTiLiUIMediator>();
            MediationBinder.Bind<IdiomGiftUIView>().To<IdiomGiftUIMediator>();
            MediationBinder.Bind<IdiomHowToPlayUIView>().To<IdiomHowToPlayUIMediator>();
            MediationBinder.Bind<IdiomLoadingUIView>().To<IdiomLoadingUIMediator>();
            MediationBinder.Bind<IdiomMainUIView>().To<IdiomMainUIMediator>();
            MediationBinder.Bind<IdiomRewardUIView>().To<IdiomRewardUIMediator>();
            MediationBinder.Bind<IdiomSettingUIView>().To<IdiomSettingUIMediator>();
            MediationBinder.Bind<InventoryUIView>().To<InventoryUIMediator>();
            MediationBinder.Bind<RedPacketTiXianJiLuUIView>().To<RedPacketTiXianJiLuUIMediator>();
            MediationBinder.Bind<RedPacketTiXianUIView>().To<RedPacketTiXianUIMediator>();
            MediationBinder.Bind<SettingUIView>().To<SettingUIMediator>();
            MediationBinder.Bind<ShopBuyConfirmUIView>().To<ShopBuyConfirmUIMediator>();
            MediationBinder.Bind<ShopBuyDetailUIView>().To<ShopBuyDetailUIMediator>();
            MediationBinder.Bind<ShopUIView>().To<ShopUIMediator>();
            MediationBinder.Bind<StageRewardUIView>().To<StageRewardUIMediator>();
            MediationBinder.Bind<TableUIView>().To<TableUIMediator>();
            MediationBinder.Bind<TurnTableUIView>().To<TurnTableUIMediator>();
            MediationBinder.Bind<VideoForItemUIView>().To<VideoForItemUIMediator>();
        }
    }
}
