namespace MKDS_Course_Editor.NKM
{
    /// <summary>
    /// A checkpoint line between two points of the ground plane; its Y values are world Z.
    /// </summary>
    public class NkmCheckPoint
    {
        public float X1, Y1, X2, Y2;

        public NkmCheckPoint(float X1, float Y1, float X2, float Y2)
        {
            this.X1 = X1;
            this.Y1 = Y1;
            this.X2 = X2;
            this.Y2 = Y2;
        }
    }
}
