/*
 * Declares the orientation options for an ad, vertical or horizontal.
 */
namespace ByteDance.Union
{
    public enum AdOrientation
    {
        Vertical,
        Horizontal
    }
}
