/*
 * Difficulty levels; their integer values index the three lists in Globals.HighScores.
 */
namespace JaltaVia
{
    public enum EDifficulty
    {
        OneSuit,
        TwoSuits,
        FourSuits
    }
}
