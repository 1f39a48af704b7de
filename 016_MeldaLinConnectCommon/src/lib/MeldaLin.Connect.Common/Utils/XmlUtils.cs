using System;
using System.Text;

namespace MeldaLin.Connect.Common.Utils
{
    /// <summary>
    /// Utility class for XML operations.
    /// </summary>
    public static class XmlUtils
    {
        /// <summary>
        /// Removes hidden characters from an XML string, specifically the UTF-8 BOM (Byte Order Mark).
        /// </summary>
        /// <param name="xmlText">The XML text to process.</param>
        /// <returns>The XML text with the BOM removed if it was present.</returns>
        /// <remarks>
        /// The BOM is a Unicode character that's sometimes used to indicate the endianness of the file format.
        /// It can cause issues when parsing XML with some tools, which is why it's being removed.
        /// </remarks>
        public static string RemoveXmlHidenChars(string xmlText)
        {
            // Get the string representation of the UTF-8 BOM.
            string removeKeyWord = Encoding.UTF8.GetString(Encoding.UTF8.GetPreamble());
            // Check if the XML text starts with the BOM.
            if (!xmlText.StartsWith(removeKeyWord, StringComparison.Ordinal))
            {
                // The ordinal comparison matters: under culture-sensitive rules the BOM is an
                // ignorable character, and the prefix could match any text, so Remove would drop a
                // real first character.
                return xmlText;
            }
            // Remove the BOM from the beginning of the XML text.
            return xmlText.Remove(0, removeKeyWord.Length);
        }
    }
}
