/*
 * Declares the TiXianJiLu screen with its single Quit button, bound from Panel/Close; its mediator
 * handles the click.
 */
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.SDK.UI;
using com.bribevex.Context.Event;

namespace com.bribevex.Context.Game.Idiom
{
    public class RedPacketTiXianJiLuUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/Close")]
        public EventTriggerListener Quit;
        
        protected override void InitAfterShow()
        {
           base.InitAfterShow();
        }
    }
}
