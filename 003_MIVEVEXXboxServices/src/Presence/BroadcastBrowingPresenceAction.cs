/*
 * Broadcasts a browsing-catalogue presence for every signed-in gamer; when no gamer is signed in,
 * it does nothing. Broadcast sets each gamer's presence mode, then writes the localized status
 * found under PresenceBrowseCatalogueStatusKey as that gamer's status property.
 */
using Microsoft.Xbox;
using MIVEVEX.Xbox.Common.InversionOfControl;
using MIVEVEX.Xbox.Services.SignedInGamers;
using MIVEVEX.Xbox.Common.Resources;
using Ninject;

namespace MIVEVEX.Xbox.Services.Presence
{
    public class BroadcastBrowingPresenceAction : IBroadcastPresenceAction
    {
        public static readonly string PresenceBrowseCatalogueStatusKey = "PresenceBrowseCatalogueStatus";
        
        /// <summary>
        /// Builds itself up through the IoC container, so the injected gamers provider is set even
        /// when the instance is created with new.
        /// </summary>
        public BroadcastBrowingPresenceAction()
        {
            IoC.Buildup(this);
        }
        
        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }
        
        public void Broadcast()
        {
            foreach (var gamer in SignedInGamersProvider.SignedInGamers)
            {
                gamer.PresenceMode = PresenceService.PresenceModeString;
                gamer.SetPresenceProperty(PresenceService.PresenceStatus, Localization.GetByLocalizationKey(PresenceBrowseCatalogueStatusKey));
            }
        }
    }
}
