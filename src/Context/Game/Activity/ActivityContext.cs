using com.bribevex.Common;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.Context.Game.Activity
{
    public class ActivityStartSignal : Signal
    {
    }

    /// <summary>
    /// The activity context (the phone-chip activity): shares ActivityModel with every context,
    /// so the activity screens are injected with it, and gives ChipMain its mediator. It has no start work.
    /// </summary>
    public class ActivityContext : SignalMVCSContext<ActivityStartSignal>
    {
        public ActivityContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void MapBindings()
        {
            InjectionBinder.Bind<ActivityModel>().ToValue(ActivityModel.Instance).CrossContext();

            MediationBinder.Bind<ChipMainUIView>().To<ChipMainUIMediator>();
        }
    }
}
