namespace SharpNitroLib.NDS
{
	/// <summary>
	/// Represents a country, such as USA, Europe, or Japan.
	/// </summary>
	public class RomCountry
	{
        /// <summary>
        /// Create an initialized instance of a RomCountry.
        /// </summary>
		public RomCountry(char countrycode, string name, string displayName)
		{
            // No validation is done; any code and names are stored as given.
            Code = countrycode;
			Name = name;
			DisplayName = displayName;
		}

        /// <summary>
        /// Gets or sets the single-character country code identifier.
        /// </summary>
        public char Code
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the 'primary' name of the country.
        /// For example, for the United States, this would be "United States".
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a name of the country which is preferred for display.
        /// For example, for the United States, this would be "USA".
        /// </summary>
        public string DisplayName
        {
            get;
            set;
        }
	}
}
