/*
 * This loading screen shows a simulated progress bar and a rotating picture. InitAfterShow stops
 * the background music, picks a random starting picture and schedules LoadingRefresh every 0.1
 * seconds. Each mouse-button release shows the next picture, wrapping from 9 back to 1.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.Context.UI;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class IdiomLoadingUIView : IdiomBaseUIView
    {
        [AutoUIInject("Panel/bg/DescIcon")]
        public Image DescIcon;
        [AutoUIInject("Panel/bg/Slider/Fil")]
        public Image FillImage;
        [AutoUIInject("Panel/bg/Slider/Num")]
        public Text RedText;

        private int len = 400;
        private int index = 1;
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            ManagerMediator.AudioManager.StopAudio(AudioId.Bgm, null);
            // Integer Random.Range excludes its upper bound, so the first picture is 1 to 8.
            index = Random.Range(1,9);
            LoadingChange();
            InvokeRepeating("LoadingRefresh", 0, 0.1f);
        }
        void LoadingRefresh()
        {
            if (len < 0)
            {
                CancelInvoke("LoadingRefresh");
                return;
            }
            // len drops by 10 to 29 per call, starting from 400. After one step of 20, len is 380,
            // progress is 0.05 and the text shows 5%. When a step takes len below zero, progress
            // passes 1 and is capped at 100%. The next call then sees len < 0 and cancels the
            // repeat.
            len -= Random.Range(10, 30);
            float progress = 1 - len / 400F;
            progress = (progress > 1) ? 1 : progress;
            FillImage.fillAmount = progress;
            RedText.text = (int)(progress * 100) + "%";
        }

        void Update()
        {
            if (Input.GetMouseButtonUp(0))
            {
                LoadingChange();
            }
        }
        public void LoadingChange()
        {
            RSpriteLoader.SetSprite(DescIcon, "Image_JiaZai_"+index);
            index++;
            // Wraps after picture 9, so the names cycle through Image_JiaZai_1 to Image_JiaZai_9.
            index = index > 9 ? 1 : index;
        }
    }
}
