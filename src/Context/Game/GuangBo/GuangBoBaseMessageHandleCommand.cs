/*
 * Base for GuangBo commands that handle a message, with the message content injected as an untyped
 * object.
 */
namespace com.bribevex.Context.Game.GuangBo
{
	public abstract class GuangBoBaseMessageHandleCommand : GuangBoBaseCommand,IMessageHandleCommand
	{
		[Inject]
		public object MessageContent {get;set;}
	}
}
