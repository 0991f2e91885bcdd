namespace com.bribevex.Context.Game3D
{
    /// <summary>
    /// Colour of a board element. The concrete colours start at 1: GameData.RandomColor maps slot
    /// i of the stage's RateBrickColor to colour i + 1, and the target table and the maps store the
    /// colour as this int (-1 in the target table means any colour). Basic and Random sit below
    /// None (0), so DogToy's test of a tap colour greater than Random leaves out the taps of
    /// explodables (Basic). Member names are part of sprite and prefab names ("Box_Red",
    /// "Crayon_Blue").
    /// </summary>
    public enum ElementColor
    {
        /// <summary>Colourless pieces, the tap colour of explodables, and a mixed-colour combo.</summary>
        Basic = -2,
        /// <summary>Replaced by a concrete colour where it is accepted (Brick, Sphere).</summary>
        Random = -1,
        /// <summary>A config's default: a brick gets a random colour; a skill of it hits every colour.</summary>
        None = 0,
        Red = 1,
        Yellow = 2,
        Blue = 3,
        Green = 4,
        Orange = 5,
        Purple = 6,
    }
}
