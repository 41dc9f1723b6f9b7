/*
 * Fetches a game's full record from the game API by its legacy id and maps it into a GameModel for
 * the caller. The injected web request maker performs the request and deserialization, and the
 * mapping runs inside its completion callback. The caller's callback is then invoked from there
 * with whatever model was built, which may be empty or only partly filled.
 */
#region

using System;
using System.Linq;
using MIVEVEX.Data.Models;
using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Common.Network;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services;
using Ninject;

#endregion

namespace MIVEVEX.Xbox.Data
{
    public class ReviewDataProvider : IReviewDataProvider
    {
        #region Public Properties

        [Inject]
        public INetworkWebRequestMaker NetworkWebRequestMaker { get; set; }

        #endregion

        #region Public Methods

        public void GetReview(string legacyId, Action<GameModel> callback)
        {
            // The URL is built by plain concatenation, so the base URL must end with a slash; for
            // example, a base of "X/" and id "123" give "X/games/123.json?projection=full".
            NetworkWebRequestMaker.GetAndDeserializeTo<GamesRootModel>(
                new Uri(string.Format("{0}games/{1}.json?projection=full", Settings.GameApiBaseUrl, legacyId)),
                (resultString, root) =>
                    {
                        var result = root != null ? root.GameWrapper : null;
                        var resultModel = new GameModel();
                        // A null result passes the empty model on, as a mapping that throws does.
                        if (result != null)
                        {
                            // Fields are copied one by one, so any set before an exception keep
                            // their values; a null Game throws at the first access and leaves the
                            // model empty.
                            try
                            {
                                if (result.Game.Developer != null)
                                {
                                    resultModel.DevelopedBy = result.Game.Developer.Name;
                                }

                                if (result.Game.Publisher != null)
                                {
                                    resultModel.PublishedBy = result.Game.Publisher.Name;
                                }

                                // Tags are stripped before entities are decoded, so escaped markup
                                // such as "&lt;b&gt;" survives as literal "<b>" text instead of
                                // being removed.
                                resultModel.Description =
                                    System.Net.HttpUtility.HtmlDecode(
                                        MIVEVEX.Xbox.Data.Helpers.HtmlCleaner.StripTagsCharArray(result.Game.Description));
                                resultModel.EditorialRating = result.Game.EditorialRating;
                                resultModel.EditorialRatingText = result.Game.EditorialRatingText;
                                resultModel.EditorsChoice = result.Game.EditorsChoice;
                                resultModel.ReleaseDate = result.Game.ReleaseDate;
                                resultModel.Genre = result.Game.Genre;

                                if (result.Game.BoxArt != null &&
                                    result.Game.BoxArt.Count > 0)
                                {
                                    // Picks the widest box art; with widths 100, 400 and 200 the
                                    // Url of the 400 entry is used. The Count check keeps
                                    // FirstOrDefault from returning null here.
                                    resultModel.Thumbnail =
                                        result.Game.BoxArt.OrderByDescending(b => b.Width).FirstOrDefault().Url;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }

                        // Runs on every result, including one whose mapping threw partway through.
                        callback(resultModel);
                    });
        }
    }

    #endregion
}
