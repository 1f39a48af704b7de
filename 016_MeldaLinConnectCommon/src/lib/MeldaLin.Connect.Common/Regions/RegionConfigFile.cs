using System.Xml;
using Utils = MeldaLin.Connect.Common.Utils;

namespace MeldaLin.Connect.Common.Regions
{
    /// <summary>
    /// Provides methods for parsing and interacting with region configuration files.
    /// </summary>
    /// <remarks>
    /// Region configuration files are XML files that contain information about countries, languages, and other location-specific settings.
    /// </remarks>
    internal class RegionConfigFile
    {
        // Constants for XML node names and attribute names
        private const string configNodeName = "Regions";
        /// <summary>
        /// The expected shape is Regions root, then region elements carrying Name and an
        /// EnrollServer child, then Countries, then country elements with Abbr, TvGroupName,
        /// OracleInstalledAtCountryName and an I18N child.
        /// </summary>
        private const string regionNodeName = "Countries";
        private const string oracleSiteAttName = "OracleInstalledAtCountryName";
        private const string abbrAttName = "Abbr";
        private const string i18nNodeName = "I18N";
        private const string languageIdAttName = "LanguageId";
        private const string languageName = "Text";
        private const string enrollServerNode = "EnrollServer";
        private const string enrollServerName = "Name";
        private const string tvGroupName = "TvGroupName";
        private const string envName = "Env";

        /// <summary>
        /// Retrieves information about a specific country from an XML string.
        /// </summary>
        /// <param name="xml">The XML string containing the country information.</param>
        /// <param name="country">The abbreviation of the country to retrieve information for.</param>
        /// <returns>A CountryEnrollInfo object containing the country's information, or null if the country is not found or the XML cannot be parsed.</returns>
        /// <remarks>
        /// This method expects the XML string to follow a specific structure, with "Regions" as the root node, a "Countries" node in each region, and "Abbr" as an attribute for each country.
        /// </remarks>
        public static CountryEnrollInfo? GetCountryLanguageIdBy(string xml, string country)
        {
            try
            {
                var xmlDoc = new XmlDocument();
                // A leading UTF-8 byte order mark is dropped before parsing.
                xmlDoc.LoadXml(Utils.XmlUtils.RemoveXmlHidenChars(xml));
                // This matches only when the document element itself is named Regions; any other
                // root gives null.
                XmlNode? configNode = xmlDoc.SelectSingleNode(configNodeName);
                if (configNode is null)
                {
                    return null;
                }

                // Comment and text children have no Countries child, so the null check below skips
                // them.
                foreach (XmlNode childNode in configNode.ChildNodes)
                {
                    XmlNode? countryNode = childNode.SelectSingleNode(regionNodeName);
                    if (countryNode is null)
                    {
                        continue;
                    }
                    Guard.NotNull(countryNode, nameof(countryNode));

                    foreach (XmlNode childCountryNode in countryNode.ChildNodes)
                    {
                        if (childCountryNode.Attributes is null) { continue; }
                        Guard.NotNull(childCountryNode.Attributes, nameof(childCountryNode.Attributes));

                        // A region without a Name attribute is skipped for every country it lists.
                        if (childNode.Attributes?[enrollServerName] is null) { continue; }
                        CountryEnrollInfo countryInfo = new()
                        {
                            EnrollServerName = childNode.Attributes[enrollServerName]?.Value ?? string.Empty,
                            TvGroupName = string.Empty,
                            EnrollServers = []
                        };

                        // Abbr is compared with ordinal, case-sensitive equality. The first match
                        // in document order wins across all regions.
                        if (childCountryNode.Attributes?[abbrAttName]?.Value != country || childNode.Attributes is null) { continue; }

                        Guard.NotNull(childNode.Attributes, nameof(childNode.Attributes));
                        // TvGroupName is read from the country element, while EnrollServerName
                        // comes from the enclosing region element.
                        countryInfo.TvGroupName = childCountryNode.Attributes?[tvGroupName]?.Value ?? string.Empty;

                        XmlNode? enrollServerNodeData = childNode.SelectSingleNode(enrollServerNode);
                        // With no EnrollServer element, scanning goes on, so the same Abbr in a
                        // later region can still produce a result.
                        if (enrollServerNodeData is null) { continue; }

                        Guard.NotNull(enrollServerNodeData, "enrollServerNode");
                        List<EnrollServerData> enrollDatas = [];
                        foreach (XmlNode enrollChildNode in enrollServerNodeData.ChildNodes)
                        {
                            // Text and comment nodes have null Attributes and are skipped, so only
                            // elements become servers.
                            if (enrollChildNode.Attributes is null) { continue; }

                            Guard.NotNull(enrollChildNode.Attributes, nameof(enrollChildNode.Attributes));
                            EnrollServerData enrollData = new()
                            {
                                Env = enrollChildNode.Attributes?[envName]?.Value ?? string.Empty,
                                ServerUrl = enrollChildNode.InnerText
                            };

                            enrollDatas.Add(enrollData);
                        }
                        countryInfo.EnrollServers = enrollDatas;
                        return countryInfo;
                    }
                }
                return null;
            }
            catch (Exception)
            {
                // Malformed XML and any other exception return null, the same value as "country
                // not found".
                return null;
            }
        }

        /// <summary>
        /// Retrieves a list of CountryInformation objects from an XML document.
        /// </summary>
        /// <param name="xml">The XML document to parse.</param>
        /// <param name="languageId">The language ID to use when retrieving localized country names.</param>
        /// <returns>A list of CountryInformation objects, or null if an error occurs.</returns>
        /// <remarks>
        /// This method parses an XML document and retrieves a list of CountryInformation objects based on the provided language ID. The XML document should have a "Regions" root node and a "Countries" node in each region. Each country node should have an "I18N" child node, whose child nodes carry a "LanguageId" attribute and a "Text" attribute.
        /// </remarks>
        public static List<CountryInformation>? GetCountrydataByLanguageId(string xml, string languageId)
        {
            try
            {
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(Utils.XmlUtils.RemoveXmlHidenChars(xml));
                List<CountryInformation> result = [];

                XmlNode? configNode = xmlDoc.SelectSingleNode(configNodeName);
                if (configNode is null)
                {
                    return null;
                }

                foreach (XmlNode childNode in configNode.ChildNodes)
                {
                    XmlNode? countryNode = childNode.SelectSingleNode(regionNodeName);
                    if (countryNode is null)
                    {
                        continue;
                    }
                    Guard.NotNull(countryNode, nameof(countryNode));

                    foreach (XmlNode childCountryNode in countryNode.ChildNodes)
                    {
                        // Region attributes are not read in this method. The check only filters
                        // out non-element region children.
                        if (childNode.Attributes is null || childCountryNode.Attributes is null) { continue; }

                        Guard.NotNull(childNode.Attributes, nameof(childNode.Attributes));
                        Guard.NotNull(childCountryNode.Attributes, nameof(childCountryNode.Attributes));

                        // Every country gets the same SelectedLanguageId. A missing Abbr is passed
                        // as an empty string.
                        CountryInformation countryInfo = new(childCountryNode.Attributes?[abbrAttName]?.Value ?? string.Empty)
                        {
                            OracleInstalledAtCountryName = childCountryNode.Attributes?[oracleSiteAttName]?.Value ?? string.Empty,
                            SelectedLanguageId = languageId
                        };

                        XmlNode? i18nNode = childCountryNode.SelectSingleNode(i18nNodeName);
                        // A country with no I18N element is left out of the result entirely, not
                        // added without names.
                        if (i18nNode is null)
                        {
                            continue;
                        }

                        Guard.NotNull(i18nNode, nameof(i18nNode));
                        foreach (XmlNode countryName in i18nNode.ChildNodes)
                        {
                            // A name element without LanguageId is stored under an empty key. Two
                            // such elements in one country throw, and the method returns null.
                            string countryLanguageId = countryName.Attributes?[languageIdAttName]?.Value ?? string.Empty;
                            string countryText = countryName.Attributes?[languageName]?.Value ?? string.Empty;
                            countryInfo.AddLocalizedCountryName(countryLanguageId, countryText);
                        }

                        result.Add(countryInfo);
                    }
                }

                // Returns an empty list when Regions holds no usable countries. Null means a
                // missing root or an exception.
                return result;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Represents the information about a country from a region configuration file.
    /// </summary>
    /// <remarks>
    /// This class is used to store the enrollment server name, the group name and a list of enrollment servers for a country.
    /// </remarks>
    internal class CountryEnrollInfo
    {
        /// <summary>
        /// Gets or sets the name of the enrollment server.
        /// </summary>
        public required string EnrollServerName { get; set; }
        /// <summary>
        /// Gets or sets the name of the group on TestVault system.
        /// </summary>
        public required string TvGroupName { get; set; }
        /// <summary>
        /// Gets or sets the list of enrollment servers for the country.
        /// </summary>
        public required List<EnrollServerData> EnrollServers { get; set; }
    }
}
