using System;

namespace com.bribevex.Context.Game3D
{
    /// <summary>
    /// Flags of what an element is doing. An element starts with none set (Normal, also called
    /// Good and Exist by the skill colliders); GameData.HaveNoneNormalElement keeps the board
    /// locked while any element has a flag other than Falling alone.
    /// </summary>
    [Flags]
    public enum ElementStatus
    {
        Normal = 0,
        Good = Normal,
        Exist = Normal,
        Falling = 1 << 0,
        /// <summary>Moving onto the tapped element of its group, or being eliminated with it.</summary>
        Combining = 1 << 1,
        /// <summary>Skipped by GameData.HurtElements.</summary>
        Replaced = 1 << 2,
        CageStatus = 1 << 3,
        Locked = 1 << 4,
        FlyUp = 1 << 5,
    }
}
