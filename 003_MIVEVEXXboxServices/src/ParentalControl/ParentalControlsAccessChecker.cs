/*
 * Answers parental-control questions about a content rating for the first signed-in gamer, either
 * at once through CanAccess or asynchronously through CanAccessAsync with a callback. Both build
 * the gamer array the same way and turn an InvalidOperationException or ArgumentException into a
 * denial. An ArgumentException also shows an error prompt that only offers to exit, but only
 * outside the US locale. The asynchronous path keeps no instance state: a static completion
 * handler unsubscribes itself and recovers the callback from the event's user state.
 */
using System;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Common.Exceptions;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Services.SignedInGamers;
using Microsoft.Xna.Framework.GamerServices;
using Ninject;



namespace MIVEVEX.Xbox.Services.ParentalControl
{
    public class ParentalControlsAccessChecker : IParentalControlsAccessChecker
    {
        [Inject] public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        public bool CanAccess(ContentRating contentRating)
        {
            try
            {
                return ContentRating.CanAccess(SignedInGamerCollectionToArrayCanAccessWorkaround(Gamer.SignedInGamers), contentRating);
            }
            catch (InvalidOperationException)
            {
                LogCanAccessInvalidOperationException();

                return false;
            }
            catch (ArgumentException)
            {
                // In the US locale this failure is a plain denial with no prompt.
                ErrorIfNotUsLocale();
                return false;
            }
        }

        private static SignedInGamer[] SignedInGamerCollectionToArrayCanAccessWorkaround(SignedInGamerCollection signedInGamerCollection)
        {
            // However many gamers are signed in, the array has exactly one element: the first
            // gamer, or null when nobody is signed in.
            return new[]{signedInGamerCollection.FirstOrDefault()};  
        }
        
        private static void ErrorIfNotUsLocale()
        {
            if (!Localization.IsLocaleUs)
            {
                Messenger.Default.Send(new NavigateToMessage(Pages.ErrorPromptPage,
                                                             new ErrorData
                                                                 {
                                                                     Message = Localization.GetByLocalizationKey("ErrorPromptHeaderLabelNonUsLocalMessage"),
                                                                     Title = Localization.GetByLocalizationKey("ErrorPromptHeaderLabelNonUsLocalTitle"),
                                                                     ErrorOptionsProvided = ErrorOptions.ExitApplication
                                                                 }));
            }
        }

        public void CanAccessAsync(ContentAccessType accessType, ContentRating contentRating, Action<bool> callback)
        {
            try
            {
                // The handler is attached before the call is queued, so it is in place when the
                // completion event fires. The callback goes last in args as the user state that
                // the handler casts back.
                ContentRating.AccessConfirmationCompleted += ContentRatingAccessConfirmationCompleted;
                object[] args = { SignedInGamerCollectionToArrayCanAccessWorkaround(Gamer.SignedInGamers), accessType, contentRating, callback };
                NuiGuideHelper.BeginInvokeWhenGuideNotVisible(new Action<SignedInGamer[], ContentAccessType, ContentRating, object>(ContentRating.CanAccessAsync), args);
                
            }
            catch (InvalidOperationException)
            {
                LogCanAccessInvalidOperationException();
                callback(false);
            }
            catch (ArgumentException)
            {
                ErrorIfNotUsLocale();
                callback(false);
            }

        }

        /// <summary>
        /// Being static, this handler is shared by all instances. Each completion removes one
        /// subscription and passes e.Result to the callback, which must be an Action&lt;bool&gt; or
        /// the cast throws.
        /// </summary>
        public static void ContentRatingAccessConfirmationCompleted(Object sender, ContentAccessConfirmationCompletedEventArgs e)
        {
            ContentRating.AccessConfirmationCompleted -= ContentRatingAccessConfirmationCompleted;
            var callback = (Action<bool>)e.UserState;

            callback(e.Result);
        }

        /// <summary>
        /// Copies every gamer by index into an array of the same length; an empty collection gives
        /// an empty array.
        /// </summary>
        private static SignedInGamer[] SignedInGamerCollectionToArray(SignedInGamerCollection signedInGamerCollection)
        {
            var result = new SignedInGamer[signedInGamerCollection.Count];
            for (int i = 0; i < signedInGamerCollection.Count; i++)
            {
                result[i] = signedInGamerCollection[i];
            }
            return result;
        }

        private static void LogCanAccessInvalidOperationException()
        {
        }
    }
}
