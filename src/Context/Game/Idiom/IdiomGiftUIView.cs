/*
 * This gift dialog view has one button. Its only behaviour is CloseEvt, which plays the button
 * sound and opens the GetItem UI.
 */
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;
using static com.bribevex.Context.UI.OpenUICommand;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomGiftUIView : IdiomBaseUIView
    {
        [AutoUIInject("OK")] public EventTriggerListener Quit;

    
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
        }
        
        public void CloseEvt()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            // ShowParams carries a fixed seven-value array of ints and floats with the open
            // request.
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam()
            {
                UIName = UIDefine.Name.GetItem,
                ShowParams = new object[]{0, 16, 16f, 7, 8f, 15, 2f}
            });
        }
    }
}
