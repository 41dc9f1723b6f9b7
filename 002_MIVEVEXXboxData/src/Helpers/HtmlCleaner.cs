namespace MIVEVEX.Xbox.Data.Helpers
{
    public static class HtmlCleaner
    {
        /// <summary>
        /// Copies the characters outside "&lt;...&gt;" tags, e.g. "&lt;p&gt;A &amp;amp; B&lt;/p&gt;" gives
        /// "A &amp;amp; B"; entities are left for the caller to decode. A null input throws.
        /// </summary>
        public static string StripTagsCharArray(string html)
        {
            var chars = new char[html.Length];
            var count = 0;
            var inTag = false;

            foreach (var c in html)
            {
                if (c == '<')
                {
                    inTag = true;
                }
                else if (c == '>')
                {
                    inTag = false;
                }
                else if (!inTag)
                {
                    chars[count++] = c;
                }
            }

            return new string(chars, 0, count);
        }
    }
}
