/*
 * Card colour as one of two values, Black or Red.
 */
namespace JaltaVia
{
    public enum ECardColor
    {
        Black,
        Red
    }
}
