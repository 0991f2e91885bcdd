/*
 * Abstract explodable kind with no members; GroupCompatibleWith checks for it.
 */
namespace com.bribevex.Context.Game3D
{
	public abstract class Missile : ExplodeAbleElement
	{
	}
}
