namespace MIVEVEX.Xbox.Common.Helpers
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Xna.Framework.GamerServices;

    /// <summary>
    /// Title, Text and at least one button must be set before Show, or Show throws
    /// InvalidOperationException.
    /// </summary>
    public interface IMessageBoxHelper
    {
        /// <summary>
        /// Show the messagebox for the specified player index
        /// </summary>
        /// <param name="playerIndex">Index of the player</param>
        void Show(int playerIndex);

        /// <summary>
        /// Show the messagebox for player 1
        /// </summary>
        void Show();

        #region Properties

        /// <summary>
        /// Gets or sets the Title of the MessageBox
        /// </summary>
        string Title { get; set; }
        /// <summary>
        /// Gets or sets the Text of the MessageBox
        /// </summary>
        string Text { get; set; }
        /// <summary>
        /// Gets or sets the Icon of the MessageBox
        /// </summary>
        MessageBoxIcon Icon { get; set; }
        /// <summary>
        /// Gets or sets the list of Button Strings to appear in the MessageBox
        /// </summary>
        List<string> ButtonStrings { get; set; }

        #endregion
    }
}
