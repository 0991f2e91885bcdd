/*
 * Command whose Execute does nothing, so running it has no effect.
 */
namespace com.bribevex.Context.Game.GuangBo
{
	public class GuangBoStartCommand : CommandBase
	{        
		public override void Execute ()
		{
		}
	}
}
