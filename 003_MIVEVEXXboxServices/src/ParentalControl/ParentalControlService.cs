using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services.SignedInGamers;

namespace MIVEVEX.Xbox.Services.ParentalControl
{
    public class ParentalControlService : IParentalControlService
    {
        /// <summary>
        /// Used without a null check, so injection must have happened before any check runs.
        /// </summary>
        [Ninject.InjectAttribute]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }
        [Ninject.InjectAttribute]
        public IParentalControlsAccessChecker ContentRatingProvider { get; set; }

        public void CheckPlaybackContentAccessibility(ProgramModel programModel, System.Action<bool> callback)
        {
            CheckContentAccessibility(programModel, ContentAccessType.PlayContent, callback);
        }

        /// <summary>
        /// Returns None when access is granted. When it is not, the result is Obfuscated if the
        /// signed-in gamers allow unsafe programming, and Filtered otherwise.
        /// </summary>
        public ContentRatingFilterType CheckContentAccessibility(ProgramModel programModel)
        {
            var contentRatingFilterType = ContentRatingFilterType.None;
            var isGranted = ContentRatingProvider.CanAccess(CreateContentRatingForMediaContentModel(programModel));
            if (!isGranted)
            {
                contentRatingFilterType = SignedInGamersProvider.AllowUnsafeProgramming() ? ContentRatingFilterType.Obfuscated : ContentRatingFilterType.Filtered;
            }
            return contentRatingFilterType;
        }

        public IEnumerable<MediaContentModel> FilterRestricted(IEnumerable<MediaContentModel> modelList)
        {
            return modelList.Select(itemToCheck => new
            {
                itemToCheck, 
                programModel = itemToCheck as ProgramModel
            }).Where(e=>e.programModel==null || CheckContentAccessibility(e.programModel) != ContentRatingFilterType.Filtered).Select(e=>e.itemToCheck).ToList();
        }

        public List<MediaContentModel> FilterRestricted(List<MediaContentModel> modelList)
        {
            return modelList.Select(itemToCheck => new
            {
                itemToCheck,
                programModel = itemToCheck as ProgramModel
            }).Where(e => e.programModel == null || CheckContentAccessibility(e.programModel) != ContentRatingFilterType.Filtered).Select(e => e.itemToCheck).ToList();
        }

        /// <summary>
        /// Every item is a ProgramModel here, so each one goes to the checker.
        /// </summary>
        public List<T> FilterRestricted<T>(List<T> modelList) where T : ProgramModel
        {
            return modelList.Where(itemToCheck => CheckContentAccessibility(itemToCheck) != ContentRatingFilterType.Filtered).ToList();
        }

        public IEnumerable<T> FilterRestricted<T>(IEnumerable<T> modelList) where T : ProgramModel
        {
            // Returns a materialized list even though the declared type is IEnumerable.
            return modelList.Where(itemToCheck => CheckContentAccessibility(itemToCheck) != ContentRatingFilterType.Filtered).ToList();
        }

        private void CheckContentAccessibility(ProgramModel programModel, ContentAccessType contentAccessType, System.Action<bool> callback)
        {
            // The callback is handed straight to the checker, which decides when and on which
            // thread it runs.
            ContentRatingProvider.CanAccessAsync(contentAccessType, CreateContentRatingForMediaContentModel(programModel), callback);
        }

        private static ContentRating CreateContentRatingForMediaContentModel(MediaContentModel mediaContentModel)
        {
            var programModel = mediaContentModel as ProgramModel;
            if (programModel == null)
            {
                return ContentRating.Unrated;
            }
            // A ParentalRating of -1 yields an unrated rating; otherwise the rating is built from
            // the adapted type, the rating system and the rating value.
            return programModel.ParentalRating != -1 ? new ContentRating(AdaptContentRatingType(programModel.ContentRatingType), programModel.ParentalRatingSystem, programModel.ParentalRating) : ContentRating.Unrated;
        }

        /// <summary>
        /// Violence maps to 1, SomeViolence to 2 and every other value to 4.
        /// </summary>
        public static int AdaptContentRatingType(ContentRatingType contentRatingType)
        {
            switch (contentRatingType)
            {
                case ContentRatingType.Violence:
                    return 1;
                case ContentRatingType.SomeViolence:
                    return 2;
            }
            return 4;
        }
    }
}
