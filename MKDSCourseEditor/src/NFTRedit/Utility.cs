namespace NFTRedit {
    /// <summary>
    /// Settings shared by the font editor's windows.
    /// </summary>
    public static class Utility {
        /// <summary>
        /// When set, an edit in the character map applies at once; otherwise Apply takes it.
        /// </summary>
        public static bool AutoApply { get; set; }
    }
}
