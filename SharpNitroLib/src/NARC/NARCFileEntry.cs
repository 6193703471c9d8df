namespace SharpNitroLib.NARC
{
    /// <summary>
    /// Represents a file within a NARC file.
    /// </summary>
    public class NARCFileEntry
    {
        /// <summary>
        /// The raw data of the file.
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// The filename of the file.
        /// </summary>
        public string Filename { get; set; }
    }
}
