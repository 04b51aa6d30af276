/*
 * Where a card can sit: a pile, the stock or a foundation.
 */
namespace JaltaVia
{
    public enum ECardLocation
    {
        Pile,
        Stock,
        Foundation
    }
}
