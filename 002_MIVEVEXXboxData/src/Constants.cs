/*
 * Declares string constants for the data layer; Size alone is wrapped in braces, unlike the other
 * plain keys.
 */
namespace MIVEVEX.Xbox.Data
{
    public static class Constants
    {
        public const string Platform = "platform";
        public const string ObjectName = "objectName";
        public const string ObjectType = "objectType";
        public const string Size = "{size}";
        public const string Review = "Review";
    }
}
