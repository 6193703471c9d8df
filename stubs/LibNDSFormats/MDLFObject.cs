// Replacement of the LibNDSFormats library: one object of an HBDF/MDLF model.
namespace LibNDSFormats
{
    public class MDLFObject
    {
        public MDLFMesh Mesh = new MDLFMesh();
    }

    public class MDLFMesh
    {
        /// <summary>
        /// The object's packed GX command list.
        /// </summary>
        public byte[] primitives;
    }
}
