namespace MKDS_Course_Editor.NSBTP
{
    /// <summary>Texture pattern animation; the course view passes an empty one.</summary>
    public partial class NSBTP
    {
        public partial class NSBTP_File
        {
        }
    }
}
