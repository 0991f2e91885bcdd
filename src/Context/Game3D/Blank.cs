/*
 * An element whose texture name is always the empty string.
 */
using com.bribevex.Common;
using com.bribevex.Context.Game;
using UnityEngine;
using com.bribevex.SDK;
using SevenZip;
using com.bribevex.SDK.Http;
using com.bribevex.SDK.Animation;

namespace com.bribevex.Context.Game3D
{
    public class Blank : Element
    {

        protected override string GetTextureName()
        {
            return "";
        }
    }
}
