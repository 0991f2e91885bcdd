using com.bribevex.Common;
using com.bribevex.SDK.UI.Message;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// Shows a prompt: a short text that floats up over the screens and goes.
    /// </summary>
    public class ShowPromptCommand : CommandBase
    {
        [Inject]
        public string Content { get; set; }

        public override void Execute()
        {
            var canvas = UIModel.PromptCanvas;
            if (canvas == null)
            {
                LogManager.LogError("ShowPromptCommand: no UI canvas for ", Content);
                return;
            }
            PromptMessage.Show(canvas.transform, Content);
        }
    }
}
