/*
 * Wraps an XNA signed-in gamer and exposes its picture, gamertag, Live and privilege flags,
 * presence properties and mode, and the upsell and marketplace flows. The marketplace follows the
 * Begin/End asynchronous pattern, so each BeginShowMarketplace result must be passed to
 * EndShowMarketplace. RealSubject exposes the wrapped XNA object.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;

namespace MIVEVEX.Xbox.Services.SignedInGamers
{
    public interface ISignedInGamer
    {
        Stream GamerPicture { get; }
        String Gamertag { get; }
        void ShowUpSell();
        IAsyncResult BeginShowMarketplace(String purchaseOrder, AsyncCallback callback, object state);
        String EndShowMarketplace(IAsyncResult result);
        Boolean IsSignedInToLive { get; }
        Boolean AllowPremiumVideo { get; }
        SignedInGamer RealSubject { get; }

        void SetPresenceProperty(string key, string value);
        string GetPresenceProperty(string key);

        string PresenceMode { get; set; }

        int PlayerIndex { get; }
        bool AllowUnsafeProgramming { get; }
        bool AllowSocialNetworkAccess { get; }
        bool AllowPurchaseContent { get; }
    }
}
