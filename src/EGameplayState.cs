/*
 * Gameplay states, from NoGame through PopulatingPiles to Playing.
 */
namespace JaltaVia
{
    public enum EGameplayState
    {
        NoGame,
        PopulatingPiles,
        Playing
    }
}
