namespace MIVEVEX.Xbox.Models
{
    /// <summary>
    /// A gamer's saved settings, stored as JSON on the storage device.
    /// </summary>
    public class UserModel
    {
        public string GamerTag { get; set; }

        public bool SendUsageData { get; set; }

        public bool PromptedUserForUsageData { get; set; }

        public bool NotifiedPresenceSharing { get; set; }
    }
}
