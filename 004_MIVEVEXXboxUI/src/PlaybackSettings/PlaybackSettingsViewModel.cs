/*
 * Shows and changes the closed caption language. When the page's data is set, it shows the stored
 * setting, or a localized Off label if none is stored. The language command opens the option
 * selector, and the choice made there is saved to user settings and shown at once.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.UI.OptionSelector;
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
      // A null or empty stored value is displayed as the Off label.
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
        // Returns a new command on each read; the picker offers Off and the console's language.
        return new RelayCommand(() => MessengerInstance.Send(new NavigateToMessage(Pages.OptionSelectorPage, new OptionSelectorData
          {
            Title = Localization.GetByLocalizationKey("ClosedCaptionOptionsTitle"),
            Options = new List<string> { OffClosedCaptionOption, CultureInfo.CurrentUICulture.Name },
            NotificationCallback = OnOptionsCallback
          })));
      }
    }

    public void OnOptionsCallback(string result)
    {
      // The chosen text is stored as is, so picking Off stores the localized Off label rather than
      // an empty value, and the next load shows that label unchanged.
      UserSettingsDataRepository.ClosedCaptionLanguage = result;
      ClosedCaptionLanguage = result;
    }
  }
}
