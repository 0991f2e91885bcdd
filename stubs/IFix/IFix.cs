// Stand-in for the InjectFix hot-fix library (plain, for running the game without Unity): there are no patches, and its marking attributes do nothing.
using System;

namespace IFix
{
    /// <summary>Marks a method to be replaced by a patch; there are none, so the method runs as written.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property)]
    public sealed class PatchAttribute : Attribute
    {
    }

    /// <summary>Marks new code to run in the patch interpreter; here it runs as ordinary code.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Constructor
        | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event)]
    public sealed class InterpretAttribute : Attribute
    {
    }
}
