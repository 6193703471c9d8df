using System.Windows.Forms;

namespace MKDS_Course_Editor
{
    /// <summary>A picture box that can be marked selected.</summary>
    public class SpecialPictureBox : PictureBox
    {
        public bool Selected { get; set; }
    }

    /// <summary>A panel that can be marked selected.</summary>
    public class SpecialPanel : Panel
    {
        public bool Selected { get; set; }
    }
}
