namespace MKDS_Course_Editor.NSBCA
{
    /// <summary>Joint (bone) animation; the course view passes an empty one.</summary>
    public partial class NSBCA
    {
        public partial class NSBCA_File
        {
        }
    }
}
