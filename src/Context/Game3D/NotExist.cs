/*
 * Empty cell placeholder; it has an empty texture name.
 */
using com.bribevex.Context.Game3D;

namespace com.bribevex.Context.Game3D
{
    public class NotExist : Element
    {
        protected override string GetTextureName()
        {
            return "";
        }
    }
}
