using com.bribevex.Common;
using com.bribevex.SDK;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// Sets the UI up: the broadcast column, hidden until a broadcast, over the screens.
    /// </summary>
    public class UIStartCommand : CommandBase
    {
        public const string GuangBoColumnResourcePath = "Prefabs/UIs/GuangBoColumn";

        public override void Execute()
        {
            var canvas = UIModel.PromptCanvas;
            if (canvas == null)
            {
                LogManager.LogError("UIStartCommand: no UI canvas (UIModel.UICanvasGo)");
                return;
            }
            if (UIModel.GuangBoColumn == null)
            {
                UIModel.GuangBoColumn = RInstancePrefabLoader.Load(GuangBoColumnResourcePath, false, canvas.transform).Instance;
            }
        }
    }
}
