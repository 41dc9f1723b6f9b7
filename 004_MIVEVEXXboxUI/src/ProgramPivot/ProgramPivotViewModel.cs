/*
 * Backs the pivot page for one program. It takes the ProgramModel passed as page data and sends a
 * back navigation when parental controls filter that program. It switches its visual state and
 * pivot titles according to whether the program is an episode. The pivot titles are key strings
 * chosen from the model's type and first category. The back action sends the user home when the
 * app was launched through a deep link.
 */
using MIVEVEX.Xbox.UI;
using MIVEVEX.Xbox.Models;
using Ninject;
using MIVEVEX.Xbox.Services.DeepLinking;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.Navigation;
using MIVEVEX.Xbox.Services.ParentalControl;

namespace MIVEVEX.Xbox.UI.ProgramPivot
{
  public class ProgramPivotViewModel : CoreViewModel, IRefAppNavigationItem
  {
    /// <summary>
    /// Visual state names that the IsEpisode setter switches between.
    /// </summary>
    private const string EpisodeState = "EpisodeState";
    private const string NotEpisodeState = "NotEpisodeState";
    private bool isEpisode;
    private ProgramModel program;
    private string episodesPivotTitle;

    [Inject]
    public IParentalControlService ParentalControlService { get; set; }

    [Inject]
    public IDeepLinkLaunchService LaunchService { get; set; }

    public bool IsEpisode
    {
      get
      {
        return isEpisode;
      }
      set
      {
        isEpisode = value;
        // Only the visual state changes; no property change is raised for IsEpisode itself.
        CurrentVisualStateName = isEpisode ? EpisodeState : NotEpisodeState;
      }
    }

    public ProgramModel Program
    {
      get
      {
        return program;
      }
      set
      {
        program = value;
        RaisePropertyChanged("Program");
      }
    }

    public string ContentTitle
    {
      get
      {
        // Episodes show their series name; other programs show ObjectName, falling back to Title
        // when ObjectName is null or empty.
        if (Program is EpisodeModel)
        {
          EpisodeModel episode = (EpisodeModel)Program;
          return episode.SeriesName;
        }

        return !string.IsNullOrEmpty(Program.ObjectName) ? Program.ObjectName : Program.Title;
      }
    }

    public string OverviewPivotTitleKey
    {
      get
      {
        string pivotTitleKey = "PivotTitleOverview";

        if (Program is EpisodeModel)
        {
          pivotTitleKey = "PivotTitleEpisode";
        }
        else if (Program.Categories != null)
        {
          // Only the first category decides, compared in lower case. A program whose categories
          // start with "Review" gets PivotTitleReview, while an unlisted category keeps
          // PivotTitleOverview. A non-null Categories must hold at least one entry, since index 0
          // is read.
          switch (Program.Categories[0].ToLowerInvariant())
          {
            case "trailer":
              pivotTitleKey = "PivotTitleTrailer";
              break;
            case "preview":
              pivotTitleKey = "PivotTitlePreview";
              break;
            case "review":
              pivotTitleKey = "PivotTitleReview";
              break;
            case "guide":
              pivotTitleKey = "PivotTitleGuide";
              break;
          }
        }

        return pivotTitleKey;
      }
    }

    public override void OnDataSet()
    {
      base.OnDataSet();

      // The as cast leaves Program null when the data is not a ProgramModel, and the null check
      // below then ends the method.
      Program = Data as ProgramModel;

      if (ParentalControlService.CheckContentAccessibility(program) ==
          ContentRatingFilterType.Filtered)
      {
        MessengerInstance.Send(new NavigateBackMessage());
      }

      if ( Program == null )
      {
        return;
      }

      IsEpisode = Program is EpisodeModel;

      if (IsEpisode)
      {
        this.EpisodesPivotTitle = "PivotTitleMoreEpisodes";
      }
      else
      {
        this.EpisodesPivotTitle = "PivotRelatedVideos";
      }
    }

    public override BackAction BackActionValue
    {
      get
      {
        //If video was launched with deeplinking, 
        //we want to overwrite the default 
        //BackAction so that we can show HomePage
        //when user tries to back out of the app
        //from this screen

        if (LaunchService.IsApplicationLaunchedDeepLinked)
        {
          return BackAction.NavigateHome;
        }

        return BackAction.NavigateBack;
      }
    }

    public string EpisodesPivotTitle
    {
      get
      {
        return episodesPivotTitle;
      }
      set
      {
        episodesPivotTitle = value;
        RaisePropertyChanged("EpisodesPivotTitle");
      }
    }
  }
}
