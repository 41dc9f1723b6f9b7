namespace MIVEVEX.Xbox.Common.Resources
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Looks up the app's text in the Strings resource. A missing key gives back the key itself.
    /// </summary>
    public static class Localization
    {
        private static readonly ResourceManager Strings = new ResourceManager("MIVEVEX.Xbox.Common.Resources.Strings", typeof(Localization).Assembly);

        /// <summary>
        /// True when the current culture is en-US.
        /// </summary>
        public static bool IsLocaleUs
        {
            get { return CultureInfo.CurrentCulture.Name == "en-US"; }
        }

        public static string GetByLocalizationKey(string key)
        {
            return Strings.GetString(key, CultureInfo.CurrentUICulture) ?? key;
        }

        /// <summary>
        /// Formats the text of the key with the arguments, in the current culture.
        /// </summary>
        public static string Format(string key, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, GetByLocalizationKey(key), args);
        }

        /// <summary>
        /// Formats a number in the current culture.
        /// </summary>
        public static string Format(int number)
        {
            return number.ToString(CultureInfo.CurrentCulture);
        }
    }
}
