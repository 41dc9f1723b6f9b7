/*
 * User preferences for caption language and usage-data consent, plus a per-gamertag record of
 * presence-sharing notices, with an event raised when settings become available.
 */
using System;

namespace MIVEVEX.Xbox.Services
{
    public interface IUserSettingsDataRepository
    {
        event EventHandler<UserSettingsAvailableEventArgs> UserSettingsAvailable;
        string ClosedCaptionLanguage { get; set; }
        bool GetNotifiedPresenceSharingForGamer(string gamerTag);
        void SetNotifiedPresenceSharingForGamer(string gamerTag);
        bool SendUsageData { get; set; }
        bool PromptedUserForUsageData { get; }
    }
}
