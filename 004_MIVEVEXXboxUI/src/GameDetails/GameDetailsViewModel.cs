/*
 * Fetches the editorial review for a game program and exposes its fields to the game details view.
 * OnDataSet reads Data as a ProgramModel; if it is a game and no review is loaded yet, it asks
 * ReviewDataProvider for the review by LegacyId. OnGetReviewCompleted then stores the GameModel,
 * sets visibility on for each field that has content, and switches to ItemsAvailableState. Every
 * visibility flag starts Collapsed and is only ever set to Visible here, so this class never hides
 * a section again once it is shown.
 */
namespace MIVEVEX.Xbox.UI.GameDetails
{
    using System;
    using System.Windows;

    using MIVEVEX.Xbox.Common;
    using MIVEVEX.Xbox.Common.Enums;
    using MIVEVEX.Xbox.Common.Helpers;
    using MIVEVEX.Xbox.Common.InversionOfControl;
    using MIVEVEX.Xbox.Models;
    using MIVEVEX.Xbox.Services;
    using MIVEVEX.Xbox.UI.Analytics;
    using Ninject;

    public class GameDetailsViewModel : CoreViewModel
    {
        /// <summary>
        /// Filled by Ninject property injection. It has to be set before OnDataSet runs, because
        /// OnDataSet calls it without a null check.
        /// </summary>
        [Inject]
        public IReviewDataProvider ReviewDataProvider { get; set; }

        /// <summary>
        /// Stays null until a non-null review arrives. OnDataSet treats a non-null value as already
        /// loaded and skips the request.
        /// </summary>
        private GameModel game;
        public GameModel Game
        {
            get
            {
                return this.game;
            }

            set
            {
                this.game = value;
                this.RaisePropertyChanged("Game");
            }
        }

        private Visibility editorsChoiceVisibility = Visibility.Collapsed;
        public Visibility EditorsChoiceVisibility
        {
            get
            {
                return this.editorsChoiceVisibility;
            }

            set
            {
                this.editorsChoiceVisibility = value;
                this.RaisePropertyChanged("EditorsChoiceVisibility");
            }
        }

        private Visibility developedByVisibility = Visibility.Collapsed;
        public Visibility DevelopedByVisibility
        {
            get
            {
                return this.developedByVisibility;
            }

            set
            {
                this.developedByVisibility = value;
                this.RaisePropertyChanged("DevelopedByVisibility");
            }
        }


        private Visibility publishedByVisibility = Visibility.Collapsed;
        public Visibility PublishedByVisibility
        {
            get
            {
                return this.publishedByVisibility;
            }

            set
            {
                this.publishedByVisibility = value;
                this.RaisePropertyChanged("PublishedByVisibility");
            }
        }


        private Visibility ratingVisibility = Visibility.Collapsed;
        public Visibility RatingVisibility
        {
            get
            {
                return this.ratingVisibility;
            }

            set
            {
                this.ratingVisibility = value;
                this.RaisePropertyChanged("RatingVisibility");
            }
        }


        private Visibility gameVisibility = Visibility.Collapsed;
        public Visibility GameVisibility
        {
            get
            {
                return this.gameVisibility;
            }

            set
            {
                this.gameVisibility = value;
                this.RaisePropertyChanged("GameVisibility");
            }
        }

        private Visibility releaseVisibility = Visibility.Collapsed;
        public Visibility ReleaseVisibility
        {
            get
            {
                return this.releaseVisibility;
            }

            set
            {
                this.releaseVisibility = value;
                this.RaisePropertyChanged("ReleaseVisibility");
            }
        }

        /// <summary>
        /// Set only when the rating is above zero; otherwise it keeps its previous value, which is
        /// null on a new instance.
        /// </summary>
        private string ratingDisplay;
        public string RatingDisplay
        {
            get
            {
                return this.ratingDisplay;
            }

            set
            {
                this.ratingDisplay = value;
                this.RaisePropertyChanged("RatingDisplay");
            }
        }

        /// <summary>
        /// Assigned for every non-null review, even when ReleaseVisibility stays Collapsed because
        /// the date is unset.
        /// </summary>
        private string formattedReleaseDate;
        public string FormattedReleaseDate
        {
            get
            {
                return this.formattedReleaseDate;
            }

            set
            {
                this.formattedReleaseDate = value;
                this.RaisePropertyChanged("FormattedReleaseDate");
            }
        }

        private Visibility genreVisibility = Visibility.Collapsed;
        public Visibility GenreVisibility
        {
            get
            {
                return this.genreVisibility;
            }

            set
            {
                this.genreVisibility = value;
                this.RaisePropertyChanged("GenreVisibility");
            }
        }

        public override void OnDataSet()
        {
            base.OnDataSet();
            if(this.Game != null)
                return;

            // The as-cast gives null for null Data or for any other type, so nothing is requested
            // and the visual state is left as it is.
            var program = (this.Data as ProgramModel);
            if (program != null && program.IsGame)
            {
                // Game is set only in the callback, so a second OnDataSet call before the reply
                // arrives issues another request.
                this.ReviewDataProvider.GetReview(program.LegacyId, this.OnGetReviewCompleted);
            }
        }

        public void OnGetReviewCompleted(GameModel result)
        {
            // Every property change runs inside the delegate handed to BeginInvoke rather than
            // directly in the callback.
            this.BeginInvoke(() =>
            {
                // A null result changes nothing: the flags stay Collapsed and the visual state is
                // not switched.
                if (result != null)
                {
                    this.Game = result;

                    if (result.EditorsChoice)
                    {
                        this.EditorsChoiceVisibility = Visibility.Visible;
                    }
                    this.FormattedReleaseDate = DateHelper.ToFormattedReleaseDate(result.ReleaseDate);
                    
                    if (!string.IsNullOrEmpty(result.DevelopedBy))
                    {
                        this.DevelopedByVisibility = Visibility.Visible;
                    }
                    
                    if (!string.IsNullOrEmpty(result.PublishedBy))
                    {
                        this.PublishedByVisibility = Visibility.Visible;
                    }
                    
                    if (!string.IsNullOrEmpty(result.Genre))
                    {
                        this.GenreVisibility = Visibility.Visible;
                    }

                    // A rating of zero or below counts as no rating. A rating of 7.46 displays as
                    // 7.5, and 9 displays as 9.0. string.Format uses the current culture, so the
                    // decimal separator can differ.
                    if (result.EditorialRating > 0d)
                    {
                        this.RatingVisibility = Visibility.Visible;
                        this.RatingDisplay = string.Format("{0:0.0}", result.EditorialRating);
                    }
                    
                    // DateTime.MinValue is the default DateTime, so a review without a date keeps
                    // the release line hidden.
                    if (result.ReleaseDate > DateTime.MinValue)
                    {
                        this.ReleaseVisibility = Visibility.Visible;
                    }
                    
                    this.CurrentVisualStateName = "ItemsAvailableState";
                }
            });
           
        }
    }
}
