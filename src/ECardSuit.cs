/*
 * Four suit values with one-letter names, matching Constants.NumberOfSuits.
 */
namespace JaltaVia
{
    public enum ECardSuit
    {
        C, D, H, S
    }
}
