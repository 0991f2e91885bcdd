/*
 * Shows the GuangBo column with new text and slides it into place, then hides it a short delay
 * after the slide ends. Execute finds the Tween and Text under UIModel.GuangBoColumn and fills in
 * the text. It then restarts the tween and hooks the tween's stop event to a delayed hide through
 * the task queue.
 */
namespace com.bribevex.Context.Game.GuangBo
{
    using Common;
    using SDK;
    using SDK.UI;
    using UI;
    using UnityEngine;
    using UnityEngine.UI;

	public class GuangBoColumnCommand : GuangBoBaseCommand
	{
        [Inject]
        public string Content { get; set; }

        public override void Execute()
        {
            // Nothing happens when no column object is set.
            if(null != UIModel.GuangBoColumn)
            {
                // 开始滚动
                var tween = UIModel.GuangBoColumn.GetComponentInChildren<Tween>(true);
                // Children are searched including inactive ones, because the column may still be
                // hidden at this point. If either part is missing, an error is logged and Execute
                // returns before anything changes.
                if(null == tween)
                {
                    LogManager.LogError("tween == null");
                    return;
                }

                var text = UIModel.GuangBoColumn.GetComponentInChildren<Text>(true);
                if(null == text)
                {
                    LogManager.LogError("null == text");
                    return;
                }

                text.text = Content;

                // The slide moves from a y of -38 up to 0, with a Time of 2.
                tween.TweenData.Time = 2;
                tween.TweenData.From = new Vector4(0, -38, 0, 0);
                tween.TweenData.To = new Vector4(0, 0, 0, 0);
                tween.PerformActing();

                // The last run's listener is replaced, so each stop schedules one hide.
                tween.OnStop.RemoveAllListeners();
                tween.OnStop.AddListener(() => 
                {
                    // The hide waits 3 in the task queue after the slide stops, then turns the
                    // column off and kills the tween.
                    ManagerMediator.TaskQueueManager.DelayAction(() =>
                    {
                        // 停止，隐藏
                        UIModel.GuangBoColumn.SetActiveSilent(false);
                        tween.KillActing();

                    }, 3f);
                });

                // 开始后显示
                UIModel.GuangBoColumn.SetActiveSilent(true);
            }
        }
	}
}
