using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Services;
using Ninject;

namespace MIVEVEX.Xbox.UI.PlaybackSettings
{
  public class PlaybackSettingsViewModel : CoreViewModel
  {
    private string closedCaptionLanguage;
    [Inject]
    public IUserSettingsDataRepository UserSettingsDataRepository { get; set; }

    public override void OnDataSet()
    {
      base.OnDataSet();
      // An empty stored language is shown as the localized Off option, but the repository is left
      // unchanged.
      ClosedCaptionLanguage = string.IsNullOrEmpty(UserSettingsDataRepository.ClosedCaptionLanguage) 
        ? OffClosedCaptionOption
        : UserSettingsDataRepository.ClosedCaptionLanguage;
    }

    public string ClosedCaptionLanguage
    {
      get
      {
        return closedCaptionLanguage;
      }
      set
      {
        closedCaptionLanguage = value;
        RaisePropertyChanged("ClosedCaptionLanguage");
      }
    }

    string OffClosedCaptionOption
    {
      get
      {
        return Localization.GetByLocalizationKey("ClosedCaptionOff");
      }
    }

    public ICommand DisplayLanguageOptionsCommand
    {
      get
      {
        // Returns a new command on each read.
        return new RelayCommand(() => { });
      }
    }

    public void OnOptionsCallback(string result)
    {
      // Stores the choice before updating the bound value; the localized Off text is stored
      // exactly as passed in.
      UserSettingsDataRepository.ClosedCaptionLanguage = result;
      ClosedCaptionLanguage = result;
    }
  }
}
