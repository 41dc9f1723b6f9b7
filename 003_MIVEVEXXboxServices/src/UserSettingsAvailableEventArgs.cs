/*
 * Event arguments carrying a single settable ISignedInGamer, Gamer.
 */
using System;

using MIVEVEX.Xbox.Services.SignedInGamers;

namespace MIVEVEX.Xbox.Services
{
    public class UserSettingsAvailableEventArgs : EventArgs
    {
        public ISignedInGamer Gamer { get; set; }
    }
}
