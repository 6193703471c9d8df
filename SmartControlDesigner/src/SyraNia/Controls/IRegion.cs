/*
 * Contract for a placeable region: settable bounds and a stacking order.
 */
using System.Drawing;

namespace SyraNia.Controls
{
    public interface IRegion
    {
        Rectangle Bounds { get; set;}
        int ZOrder { get; set;}
    }
}
