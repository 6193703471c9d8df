using System.Drawing;
using System.Windows.Forms;

namespace NFTRedit {
    /// <summary>
    /// A scrolling panel that stays put when a control inside it takes the focus; the character
    /// map scrolls itself to the selected glyph.
    /// </summary>
    public class ScrollPanel : Panel {
        protected override Point ScrollToControl(Control activeControl) {
            return DisplayRectangle.Location;
        }
    }
}
