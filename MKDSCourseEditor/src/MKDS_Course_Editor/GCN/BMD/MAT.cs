/*
 * Declares an empty internal class MAT with no fields or methods.
 */
namespace MKDS_Course_Editor.GCN.BMD
{
    class MAT
    {
    }
}
