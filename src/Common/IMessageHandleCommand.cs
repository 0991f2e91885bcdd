namespace com.bribevex.Common
{
    /// <summary>
    /// A command that handles a message from the game server; the message arrives as the payload
    /// of the signal the command is bound to.
    /// </summary>
    public interface IMessageHandleCommand
    {
        object MessageContent { get; set; }
    }
}
