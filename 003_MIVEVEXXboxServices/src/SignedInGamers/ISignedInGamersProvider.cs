/*
 * Access to signed-in gamers: the application owner, the full list and lookup by gamertag, sign-in
 * and upsell prompts, and privilege checks for Live, premium video, social, purchasing and unsafe
 * programming.
 */
using System.Collections.Generic;

namespace MIVEVEX.Xbox.Services.SignedInGamers
{
    public interface ISignedInGamersProvider
    {
        ISignedInGamer ApplicationOwnerUser { get; }
        List<ISignedInGamer> SignedInGamers { get; }
        void ShowSignIn();
        bool SignedInGamersHaveXboxLiveAccess();
        bool SignedInGamersHavePremiumVideoAccess();
        void ShowUpsell();
        ISignedInGamer GetSignedInGamer(string gamerTag);
        bool AllowUnsafeProgramming();
        bool SignedInGamersHaveSocialNetworkAccess();
        bool SignedInGamersHavePurchasingEnabled();
    }
}
