namespace MIVEVEX.Xbox.Common.Helpers
{
    using System; 
    using System.Collections.Generic;
    using Microsoft.Xbox.Input;
    using Microsoft.Xna.Framework.GamerServices;

    /// <summary>
    /// A class that simplifies the task of working with native Xbox messages boxes
    /// </summary>
    public class MessageBoxHelper : IMessageBoxHelper
    {
        /// <summary>
        /// A Kinect player index equal to this value means the engaged user has no player slot.
        /// </summary>
        private const int InvalidPlayerIndex = 254;

        /// <summary>
        /// Starts with no buttons, so Show throws until at least one button string is added.
        /// </summary>
        public MessageBoxHelper()
        {
            this.ButtonStrings = new List<string>();
            this.Icon = MessageBoxIcon.None;
        }

        /// <summary>
        /// Show the messagebox for the specified player index
        /// </summary>
        /// <param name="playerIndex">Index of the player</param>
        public void Show(int playerIndex)
        {
            // Throws before opening, so a box with no title, no text or no buttons is never shown.
            if (string.IsNullOrEmpty(Title)
                || string.IsNullOrEmpty(Text)
                || ButtonStrings.Count == 0)
            {
                throw new InvalidOperationException("Title, Text, and at least one button string must be set!");
            }

            MessageBox mb = new MessageBox()
                                {
                                    Title = Title,
                                    Text = Text,
                                    Icon = Icon,
                                    Buttons = ButtonStrings
                                };

            // If Kinect is enabled and there is an identified user
            if (Kinect.CurrentInputModality == InputModality.Kinect
                && Kinect.EngagedUserInformation != null)
            {
                // If the engaged user has a valid player index
                if (Kinect.EngagedUserInformation.PlayerIndex != InvalidPlayerIndex)
                {
                    // Show the message box for that player id
                    mb.OpenAsync(Kinect.EngagedUserInformation.TrackingId, Kinect.EngagedUserInformation.PlayerIndex);
                }
                else
                {
                    // Show the message box for the player index it was passed
                    mb.OpenAsync(Kinect.EngagedUserInformation.TrackingId, playerIndex);
                }
            }
            else
            {
                // Controller mode ignores Kinect and uses only the index that was passed in.
                mb.OpenAsync(playerIndex);
            }
        }

        /// <summary>
        /// Show the messagebox 
        /// </summary>
        public void Show()
        {
            // Player index 0 is player one.
            this.Show(0);
        }

        #region Properties

        /// <summary>
        /// Gets or sets the Title of the MessageBox
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// Gets or sets the Text of the MessageBox
        /// </summary>
        public string Text { get; set; }
        /// <summary>
        /// Gets or sets the Icon of the MessageBox
        /// </summary>
        public MessageBoxIcon Icon { get; set; }
        /// <summary>
        /// Gets or sets the list of Button Strings to appear in the MessageBox
        /// </summary>
        public List<string> ButtonStrings { get; set; }

        #endregion
    }
}
