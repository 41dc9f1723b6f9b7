/*
 * Represents one program tile in a shared list. It holds the ProgramModel and, when activated,
 * either plays the program directly or navigates to the program pivot page with the model as its
 * data, depending on IsDirectPlaybackEnabled. That flag also picks between two visual states. Two
 * view models holding programs with the same Id compare equal.
 */
using System;
using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.Navigation;
using MIVEVEX.Xbox.UI.Player;
using MIVEVEX.Xbox.UI.SharedItemViews;
using MIVEVEX.Xbox.UI;
using Ninject;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace MIVEVEX.Xbox.UI.SharedItemViews.Program
{
  public class ProgramItemViewModel : SharedItemViewModel, IEquatable<ProgramItemViewModel>
  {
    /// <summary>
    /// Visual state names selected by UpdateDirectPlayVisualState.
    /// </summary>
    private const string DirectPlaybackEnabledStateName = "DirectPlaybackEnabledState";
    private const string DirectPlaybackDisabledStateName = "DirectPlaybackDisabledState";
    private ProgramModel programModel;
    private bool isDirectPlaybackEnabled;

    [Inject]
    public IProgramPlaybackInvoker ProgramPlaybackInvoker { get; set; }

    public ProgramModel ProgramModel
    {
      get
      {
        return programModel;
      }
      set
      {
        programModel = value;
        RaisePropertyChanged("ProgramModel");
      }
    }

    public string FormattedReleaseDate { get; set; }

    public string Title { get; set; }

    public override void OnDataSet()
    {
      base.OnDataSet();
      // The visual state is applied here only once a model is present; after that, the
      // IsDirectPlaybackEnabled setter applies it again on every change.
      if ( ProgramModel != null )
      {
        UpdateDirectPlayVisualState();
      }
    }

    public ICommand NavigateToProgramInfoCommand
    {
      get
      {
        return new RelayCommand(() =>
        {
          // Direct playback hands the model to the playback invoker and skips navigation entirely.
          if (IsDirectPlaybackEnabled)
          {
            ProgramPlaybackInvoker.PlayProgram(ProgramModel);
            return;
          }

          MessengerInstance.Send(new NavigateToMessage(Pages.ProgramPivotPage, ProgramModel));
        });
      }
    }

    #region IEquatable<ProgramItemViewModel> Members

    public bool Equals(ProgramItemViewModel other)
    {
      if (ReferenceEquals(null, other))
      {
        return false;
      }

      if (ReferenceEquals(this, other))
      {
        return true;
      }

      // This is only valid as long as we only allow ProgramItemViewModel instances in a data set that originate from
      // exactly the same server call
      return ProgramModel != null
             && other.ProgramModel != null
             && Equals(other.ProgramModel.Id, ProgramModel.Id);
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj))
      {
        return false;
      }

      if (ReferenceEquals(this, obj))
      {
        return true;
      }

      // The type must match exactly, so an instance of a derived type never equals a
      // ProgramItemViewModel through this overload.
      if (obj.GetType() != typeof(ProgramItemViewModel))
      {
        return false;
      }

      return Equals((ProgramItemViewModel)obj);
    }

    public override int GetHashCode()
    {
      // A view model without a model hashes to 0.
      if (programModel == null)
      {
        return 0;
      }

      return programModel.GetHashCode();
    }

    public static bool operator ==(ProgramItemViewModel left, ProgramItemViewModel right)
    {
      // This resolves to the static object.Equals, which treats two nulls as equal and one null as
      // unequal before calling the overridden Equals(object). Two distinct view models whose
      // models share an Id compare equal, while two whose models are both null do not.
      return Equals(left, right);
    }

    public static bool operator !=(ProgramItemViewModel left, ProgramItemViewModel right)
    {
      return !Equals(left, right);
    }

    #endregion

    private void UpdateDirectPlayVisualState()
    {
      if ( IsDirectPlaybackEnabled )
      {
        CurrentVisualStateName = DirectPlaybackEnabledStateName;
        return;
      }

      CurrentVisualStateName = DirectPlaybackDisabledStateName;
    }

    public bool IsDirectPlaybackEnabled
    {
      get
      {
        return isDirectPlaybackEnabled;
      }
      set
      {
        isDirectPlaybackEnabled = value;
        UpdateDirectPlayVisualState();
        RaisePropertyChanged("IsDirectPlaybackEnabled");
      }
    }

    /// <summary>
    /// Collapsed until a caller sets it, so the release date stays hidden by default.
    /// </summary>
    private Visibility releaseDateVisibility = Visibility.Collapsed;

    public Visibility ReleaseDateVisibility
    {
      get
      {
        return releaseDateVisibility;
      }
      set
      {
        releaseDateVisibility = value;
        RaisePropertyChanged("ReleaseDateVisibility");
      }
    }

    public string ReleaseDate { get; set; }
  }
}
