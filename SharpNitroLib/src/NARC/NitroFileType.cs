namespace SharpNitroLib.NARC
{
    /// <summary>
    /// Values are compared as little-endian uint values read from the first four bytes of a file.
    /// </summary>
    public static class NitroFileType
    {
        /// <summary>
        /// Represents a totally unknown though valid NitroFile type.
        /// </summary>
        public const uint UNKN = 0x00;

        /// <summary>
        /// Represents a NARC archive file.
        /// </summary>
        public const uint NARC = 0x4352414E;
    }
}
