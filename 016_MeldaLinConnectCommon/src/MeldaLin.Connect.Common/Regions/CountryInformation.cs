namespace MeldaLin.Connect.Common.Regions
{
    /// <summary>
    /// Represents information about a country, including its abbreviation, localized country names, and selected language.
    /// </summary>
    public class CountryInformation
    {
        /// <summary>
        /// Returns the abbreviation of the country.
        /// </summary>
        public string Abbreviation { get { return m_abbr; } }
        /// <summary>
        /// Gets or sets the name of the country where Oracle is installed.
        /// </summary>
        public string OracleInstalledAtCountryName
        {
            get { return m_oracleInstalledAtCountryName; }
            set { m_oracleInstalledAtCountryName = value; }
        }
        /// <summary>
        /// Gets or sets the ID of the selected language for the country.
        /// </summary>
        public string SelectedLanguageId
        {
            get { return m_selectedLanId; }
            set
            {
                if (m_selectedLanId != value)
                {
                    m_selectedLanId = value;
                }
            }
        }
        /// <summary>
        /// Gets the localized country name for the selected language. If the selected language does not have a localized name, the English (United States) name is returned.
        /// </summary>
        public string LocalizedCountryName
        {
            get
            {
                // Keys use the dictionary's default ordinal, case-sensitive comparison, so "en-us"
                // does not match an "en-US" entry. SelectedLanguageId starts as an empty string,
                // which only matches an entry added under an empty language id.
                if (LocalizedCountryNameList.ContainsKey(SelectedLanguageId))
                {
                    return LocalizedCountryNameList[SelectedLanguageId];
                }
                else
                {
                    // The "en-US" fallback is not checked first: if the selected language and
                    // "en-US" are both absent, the indexer throws KeyNotFoundException.
                    return LocalizedCountryNameList["en-US"];
                }
            }
        }
        private string m_selectedLanId = string.Empty; // Holds the ID of the selected language for the country.
        private readonly string m_abbr = string.Empty; // Holds the abbreviation of the country.
        /// <summary>
        /// Holds the name of the country where Oracle is installed.
        /// </summary>
        private string m_oracleInstalledAtCountryName = string.Empty;
        /// <summary>
        /// Holds a dictionary of localized country names. The key is the language ID and the value is the localized country name.
        /// </summary>
        private Dictionary<string, string> LocalizedCountryNameList { get; }

        /// <summary>
        /// Constructor for the CountryInformation class. Initializes the abbreviation and the localized country name list.
        /// </summary>
        /// <param name="abbr">The abbreviation of the country.</param>
        public CountryInformation(string abbr)
        {
            // Abbreviation is the only field that Equals and GetHashCode read, so two instances
            // with different names or languages still compare equal when their abbreviations
            // match.
            Guard.NotEmpty(abbr, nameof(abbr));
            m_abbr = abbr;
            // Starts empty, so LocalizedCountryName throws KeyNotFoundException until at least an
            // "en-US" entry or the selected language has been added.
            LocalizedCountryNameList = [];
        }

        /// <summary>
        /// Adds a localized country name to the list. If the language ID already exists in the list, an exception is thrown.
        /// </summary>
        /// <param name="languageId">The ID of the language for the localized name.</param>
        /// <param name="localizedName">The localized country name.</param>
        /// <exception cref="Exception">Thrown when a localized country name for the specified language ID already exists in the list.</exception>
        public void AddLocalizedCountryName(string languageId, string localizedName)
        {
            // A duplicate id throws a plain Exception. RegionConfigFile catches every exception,
            // so one repeated LanguageId in a country makes its whole parse return null.
            if (LocalizedCountryNameList.ContainsKey(languageId))
            {
                throw new Exception($"Duplicated language Id {languageId} when adding localized country name {localizedName}.");
            }

            LocalizedCountryNameList.Add(languageId, localizedName);
        }

        /// <summary>
        /// Compares the current object with another object to determine if they are equal.
        /// </summary>
        /// <param name="rightObject">The object to compare with the current object.</param>
        /// <returns>True if the objects are equal, false otherwise.</returns>
        public override bool Equals(object? rightObject)
        {
            if (rightObject is not CountryInformation rightCountry)
            {
                return false;
            }
            // The abbreviation comparison ignores case, so "de" and "DE" are the same country
            // here.
            return Abbreviation.Equals(rightCountry.Abbreviation, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns the hash code for the current object. The hash code is calculated based on the abbreviation of the country.
        /// </summary>
        /// <returns>The hash code for the current object.</returns>
        public override int GetHashCode()
        {
            return Abbreviation.GetHashCode();
        }
    }
}
