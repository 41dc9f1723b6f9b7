using System;
using System.Collections.Generic;
using MIVEVEX.Xbox.Models;

namespace MIVEVEX.Xbox.Services.ParentalControl
{
    public enum ContentRatingFilterType
    {
        None,
        Obfuscated,
        Filtered
    }

    public interface IParentalControlService
    {
        /// <summary>
        /// Playback access is checked asynchronously; browsing access is checked synchronously
        /// below.
        /// </summary>
        void CheckPlaybackContentAccessibility(ProgramModel programModel, Action<bool> callback);
        ContentRatingFilterType CheckContentAccessibility(ProgramModel programModel);

        /// <summary>
        /// Overloads keep the input collection type, so lists stay lists and sequences stay
        /// sequences.
        /// </summary>
        IEnumerable<MediaContentModel> FilterRestricted(IEnumerable<MediaContentModel> modelList);
        List<MediaContentModel> FilterRestricted(List<MediaContentModel> modelList);
        List<T> FilterRestricted<T>(List<T> modelList) where T : ProgramModel;
        IEnumerable<T> FilterRestricted<T>(IEnumerable<T> modelList) where T : ProgramModel;
    }
}
