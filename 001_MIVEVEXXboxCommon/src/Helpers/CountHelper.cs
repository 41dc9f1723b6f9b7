namespace MIVEVEX.Xbox.Common.Helpers
{
    using MIVEVEX.Xbox.Common.Resources;

    public static class CountHelper
    {
        /// <summary>
        /// Page subtitle for a list, such as "1 item" or "12 items".
        /// </summary>
        public static string ToFormattedItemString(int count)
        {
            return count == 1 ? Localization.GetByLocalizationKey("ItemCountSingular") : Localization.Format("ItemCountPluralFormat", count);
        }
    }
}
