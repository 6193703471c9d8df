namespace SharpNitroLib.NARC
{
    /// <summary>
    /// Represents the Start and End markers of an entry in the FATB of files.
    /// </summary>
    public struct FATBEntry
    {
        /// <summary>
        /// The offset, in bytes, from the start of the data block, at which the data for the corresponding entry in the FNTB begins.
        /// </summary>
        public uint Start;

        /// <summary>
        /// The offset, in bytes, from the start of the data block, at which the data for the corresponding entry in the FNTB ends.
        /// </summary>
        public uint End;

        /// <summary>
        /// Returns the size of the FATBEntry. This is a calculated value.
        /// </summary>
        public uint Size { get { if (End < Start) { return 0; } return End - Start; } }
    }
}
