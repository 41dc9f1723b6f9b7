/*
 * Item view model for a series in shared content lists. It has a command that opens the series
 * pivot page with this series, and its equality compares the Id of the series.
 */
using System;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services.Messages;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace MIVEVEX.Xbox.UI.SharedItemViews.Series
{
    public class SeriesItemViewModel : SharedItemViewModel, IEquatable<SeriesItemViewModel>
    {
        private SeriesModel seriesModel;

        public SeriesModel SeriesModel
        {
            get { return seriesModel; }
            set
            {
                seriesModel = value;
                RaisePropertyChanged("SeriesModel");
            }
        }

        public ICommand NavigateToSeriesOverviewCommand
        {
            get { return new RelayCommand(() => { MessengerInstance.Send(new NavigateToMessage(Pages.SeriesPivotPage, seriesModel)); }); }
        }

        #region Equals override and helpers

        /// <summary>
        /// Two different instances are equal only when both have a series model and both Ids are
        /// equal. An item without a series model equals only itself.
        /// </summary>
        public bool Equals(SeriesItemViewModel other)
        {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return SeriesModel != null && other.SeriesModel != null && Equals(other.SeriesModel.Id, SeriesModel.Id);
        }

        /// <summary>
        /// The runtime type must match exactly, so an instance of a derived class never equals a
        /// SeriesItemViewModel.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != typeof(SeriesItemViewModel))
                return false;
            return Equals((SeriesItemViewModel)obj);
        }

        /// <summary>
        /// The hash comes from the series model object itself, or is 0 when there is none.
        /// </summary>
        public override int GetHashCode()
        {
            return seriesModel != null ? seriesModel.GetHashCode() : 0;
        }

        /// <summary>
        /// The static object.Equals deals with null operands before it calls the overridden Equals.
        /// </summary>
        public static bool operator ==(SeriesItemViewModel left, SeriesItemViewModel right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(SeriesItemViewModel left, SeriesItemViewModel right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
