/*
 * This how-to-play panel's only control, Close_Bg, is bound to the BG object. InitAfterShow adds
 * nothing beyond the base setup.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomHowToPlayUIView : IdiomBaseUIView
    {
        [AutoUIInject("BG")]
        public EventTriggerListener Close_Bg;
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
        }
    }
}
