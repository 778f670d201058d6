using System.Text.RegularExpressions;

namespace RaldaNo.TelreVio
{
    /// <summary>
    /// Delimiters and patterns that ResolverData uses to take an address line apart. The patterns
    /// expect upper-case text where they name words.
    /// </summary>
    public static class AddressResolverHelper
    {
        #region Fields

        /// <summary>
        /// Characters that separate or trail a word; '/' and '-' are kept, street numbers use them.
        /// </summary>
        public static readonly char[] WordDelimiters = { ' ', ',', '.', ';', ':', '\t' };

        /// <summary>
        /// A run of white space and delimiters.
        /// </summary>
        public static readonly Regex RegEx = new Regex(@"[\s,.;:]+");

        /// <summary>
        /// The last AUSTRALIA that is not part of SOUTH AUSTRALIA or WESTERN AUSTRALIA.
        /// </summary>
        public static readonly Regex RegexCountryWord = new Regex(@"(?<!\b(SOUTH|WESTERN)\s+)\bAUSTRALIA\b", RegexOptions.RightToLeft);

        /// <summary>
        /// A street number such as 12, 12A, 3/12 or 12-14, matched from the end of the line.
        /// </summary>
        public static readonly Regex RegexNumbers = new Regex(@"\b\d+[A-Za-z]?([/-]\d+[A-Za-z]?)?\b", RegexOptions.RightToLeft);

        /// <summary>
        /// The last word and the white space after it.
        /// </summary>
        public static readonly Regex RegexLastWord = new Regex(@"\S+\s*$");

        #endregion Fields
    }
}
