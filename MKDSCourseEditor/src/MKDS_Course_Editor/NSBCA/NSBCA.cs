namespace MKDS_Course_Editor.NSBCA
{
    /// <summary>Joint (bone) animation; the course view passes an empty one.</summary>
    public class NSBCA
    {
        public class NSBCA_File
        {
        }
    }
}
