/*
 * Tracks whether authentication is still under way for the page it backs. The flag turns on when
 * the page's data is set and turns off at the first navigation message after that. It also builds
 * the application owner's avatar address from a settings template and the gamertag, and reports no
 * back action.
 */
using System;
using System.Globalization;
using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Services.XboxAuthorization;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.Navigation;
using MIVEVEX.Xbox.Services.SignedInGamers;
using MIVEVEX.Xbox.UI;
using Ninject;

namespace MIVEVEX.Xbox.UI.Authentication
{
  public class AuthenticationViewModel : CoreViewModel
  {
    private bool isAuthenticating;

    [Inject]
    public IAuthenticationService AuthenticationService { get; set; }

    [Inject]
    public ISignedInGamersProvider SignedInGamersProvider { get; set; }

    public override BackAction BackActionValue
    {
      get { return BackAction.None; }
    }

    public override void OnDataSet()
    {
      IsAuthenticating = true;
      // Registered for derived messages too; the handler removes itself after the first navigation
      // so it fires only once.
      MessengerInstance.Register<NavigatingMessage>(this, true, OnNavigating);
      base.OnDataSet();
    }

    #region --- Event Handlers ---

    private void OnNavigating(NavigatingMessage obj)
    {
      // Clearing the flag here ends the authenticating display at the first navigation; a later
      // OnDataSet registers the handler again and sets the flag back to true.
      IsAuthenticating = false;
      MessengerInstance.Unregister<NavigatingMessage>(this, OnNavigating);
    }

    #endregion

    #region --- Public Getters/Setters ---

    public bool IsAuthenticating
    {
      get
      {
        return isAuthenticating;
      }
      set
      {
        isAuthenticating = value;
        RaisePropertyChanged("IsAuthenticating");
      }
    }

    public Uri FullAvatarUri
    {
      get
      {
        // The address is formatted afresh on each read with the invariant culture, so the gamertag
        // is inserted the same way in any console locale; the one-argument Uri constructor throws
        // if the result is not an absolute URI.
        var url = string.Format(CultureInfo.InvariantCulture, Settings.FullAvatarUrlTemplate, SignedInGamersProvider.ApplicationOwnerUser.Gamertag);

        return new Uri(url);
      }
    }

    public override NavigationItemType LegendType
    {
      get { return NavigationItemType.Endpoint; }
    }

    #endregion
  }
}
