using System.Collections;

namespace MIVEVEX.Xbox.Services.Messages
{
    /// <summary>
    /// A class to hold parameter data for the 'More' overflow page
    /// </summary>
    public class MorePageData
    {
        /// <summary>
        /// Title shown at the top of the overflow page.
        /// </summary>
        public string MoreOverflowTitle { get; set; }

        /// <summary>
        /// Items listed on the page; the element type is not fixed.
        /// </summary>
        public IList List { get; set; }
    }
}
