/*
 * Concrete IGSService, which GameContext binds as a cross-context singleton.
 */
namespace com.bribevex.Context.Game
{
	public class GSService : IGSService
	{
		public GSService()
		{

		}
	}
}
