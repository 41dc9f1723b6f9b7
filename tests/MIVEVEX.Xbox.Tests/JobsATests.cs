/*
 * Drives the app end to end through the AppStart host for start-up, sign-in, association,
 * per-gamer settings and usage consent. Each test stores a gamer's settings JSON with
 * AppStart.Store or StoreNow and starts the app with an optional start argument and gamertags. It
 * then polls AppStart.WaitFor until the expected page or view-model state shows. Reads and
 * commands on view models, the messenger and repositories run through Program.OnUi.
 * Settings.IsAuthenticationEnabled and XAuthService.IsUnavailable are static, so the tests that
 * change them set them back in a finally block. Stored reads a settings file back to check what
 * the app wrote.
 */
namespace MIVEVEX.Xbox.Tests
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	using GalaSoft.MvvmLight.Messaging;

	using Microsoft.Xbox.Security.XAuth;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.GamerServices;
	using Microsoft.Xna.Framework.Storage;

	using MIVEVEX.Xbox.Common;
	using MIVEVEX.Xbox.Common.Authentication;
	using MIVEVEX.Xbox.Common.Helpers;
	using MIVEVEX.Xbox.Common.InversionOfControl;
	using MIVEVEX.Xbox.Common.Resources;
	using MIVEVEX.Xbox.Models;
	using MIVEVEX.Xbox.Services;
	using MIVEVEX.Xbox.Services.Messages;
	using MIVEVEX.Xbox.Services.SignedInGamers;
	using MIVEVEX.Xbox.UI;
	using MIVEVEX.Xbox.UI.Home;
	using MIVEVEX.Xbox.UI.Live;
	using MIVEVEX.Xbox.UI.SignIn;
	using MIVEVEX.Xbox.UI.SignInAssociate;
	using MIVEVEX.Xbox.UI.UsageSetting;

	using Newtonsoft.Json;

	using Xunit;

	using XboxHost;

	/// <summary>
	/// Jobs 1-7: start-up routing, authentication, sign-in, gamer tracking, association, per-gamer
	/// settings and usage-data consent, each from the app as the host starts it.
	/// </summary>
	public class JobsATests
	{
		/// <summary>
		/// Settings for a gamer who has already been asked about usage data. Start-up then goes
		/// past the consent page; Job7 stores nothing first and lands on that page instead.
		/// </summary>
		private const string Prompted = "{\"GamerTag\":\"Tester\",\"PromptedUserForUsageData\":true}";

		[Fact]
		public void Job1_StartRoutesHomeOrToTheDeepLink()
		{
			// The authentication flag is static, so finally puts it back to true for whatever runs
			// next, even when an assert fails.
			try
			{
				// With authentication off, a stored and prompted gamer is routed straight to Home.
				Settings.IsAuthenticationEnabled = false;
				AppStart.Store("Tester", Prompted);
				AppStart.Start(null, "Tester");
				Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));

				Settings.IsAuthenticationEnabled = true;
				AppStart.Store("Tester", Prompted);
				// The "LIVE" start argument takes the same start to the live hub instead of Home.
				AppStart.Start("LIVE", "Tester");
				Assert.True(AppStart.WaitFor(() => AppStart.Page is LivePivotView));
			}
			finally
			{
				Settings.IsAuthenticationEnabled = true;
			}
		}

		[Fact]
		public void Job2_SignedInGamerIsAuthenticatedStoredAndAnnounced()
		{
			AppStart.Store("Tester", Prompted);
			AppStart.Start(null, "Tester");
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));
			var announced = new List<UserAuthenticatedMessage>();
			// The list is both the recipient token and the sink. Registering on the UI thread
			// means every UserAuthenticatedMessage sent there is appended.
			Program.OnUi(() => Messenger.Default.Register<UserAuthenticatedMessage>(announced, announced.Add));

			// Tester already owns the app, so this adds a second gamer on controller two while the
			// app runs.
			SignedInGamer.SignIn("Second", PlayerIndex.Two, true);

			var users = IoC.Get<IAuthenticatedUserRepository>();
			// The message comes asynchronously, so the test waits for it first. The checks that
			// follow run in one OnUi call so the repository is read on the UI thread.
			Assert.True(AppStart.WaitFor(() => announced.Any(m => m.GamerTag == "Second")));
			Program.OnUi(() =>
			{
				var message = announced.First(m => m.GamerTag == "Second");
				var second = users.GetAuthenticatedUserByGamerTag("Second");
				Assert.Equal("Success", message.AppToken);
				Assert.Equal(second.XboxUserId, message.XboxLiveId);
				// PlayerIndex.Two has the value 1, so the stored index is zero-based: controller
				// one would be 0.
				Assert.Equal(1, second.PlayerIndex);
				// The owner stays Tester; a later sign-in adds a user without replacing the
				// authenticated one.
				Assert.Equal("Tester", users.AuthenticatedUser.GamerTag);
			});
		}

		[Fact]
		public void Job3_SignInOpensTheConsoleSignInAGamerCarriesOnAndCancelExits()
		{
			// With no gamertag and no stored settings, the app stops on the sign-in page.
			AppStart.Start(null);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is SignInView));
			// SignInRequests keeps growing across starts, so the count is taken first and only
			// this press is checked.
			int requests = SignedInGamer.SignInRequests.Count;

			Program.OnUi(() => ((SignInViewModel)AppStart.Page.ViewModel).SignInCommand.Execute(null));
			Assert.Equal(requests + 1, SignedInGamer.SignInRequests.Count);
			// The file is written before the sign-in so the app reads a prompted gamer and goes
			// Home rather than to the consent page.
			StoreNow("Tester", Prompted);
			SignedInGamer.SignIn("Tester", PlayerIndex.One, true);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));

			// A fresh start is kept in app so that IsShutDown can be polled after cancel.
			var app = AppStart.Start(null);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is SignInView));
			Program.OnUi(() => ((SignInViewModel)AppStart.Page.ViewModel).CancelSignInCommand.Execute(null));
			Assert.True(AppStart.WaitFor(() => app.IsShutDown));
		}

		[Fact]
		public void Job4_SignInsAndSignOutsAreTrackedAndPrivilegesAnswered()
		{
			AppStart.Store("Tester", Prompted);
			AppStart.Start(null, "Tester");
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));
			var provider = IoC.Get<ISignedInGamersProvider>();

			var second = SignedInGamer.SignIn("Second", PlayerIndex.Two, true);
			Assert.True(AppStart.WaitFor(() => IoC.Get<IAuthenticatedUserRepository>().GetAuthenticatedUserByGamerTag("Second") != null));
			Program.OnUi(() =>
			{
				// Until the next step, both gamers have the default privileges these asserts
				// expect.
				Assert.Equal("Tester", provider.ApplicationOwnerUser.Gamertag);
				Assert.True(provider.SignedInGamersHaveXboxLiveAccess());
				Assert.False(provider.SignedInGamersHavePremiumVideoAccess());
				Assert.True(provider.AllowUnsafeProgramming());
				Assert.True(provider.SignedInGamersHaveSocialNetworkAccess());
				// Premium access follows any gamer who has it, while one gamer without unsafe
				// programming withholds it. For example, Tester false and Second true gives true
				// for premium; Tester true and Second false gives false for unsafe.
				second.Privileges.AllowPremiumVideo = true;
				second.Privileges.AllowUnsafeProgramming = false;
				Assert.True(provider.SignedInGamersHavePremiumVideoAccess());
				Assert.False(provider.AllowUnsafeProgramming());
			});

			// Signing out the owner moves ownership to Second and keeps Home. Signing out the last
			// gamer returns to the sign-in page.
			SignedInGamer.SignOut(Gamer.SignedInGamers.First(g => g.Gamertag == "Tester"));
			Assert.True(AppStart.WaitFor(() => provider.ApplicationOwnerUser.Gamertag == "Second" && AppStart.Page is HomeView));
			SignedInGamer.SignOut(second);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is SignInView));
		}

		[Fact]
		public void SecondGamersSettingsNameThatGamerAndDoNotReRouteTheApp()
		{
			AppStart.Store("Tester", Prompted);
			AppStart.Start(null, "Tester");
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));
			// Y moves off Home to the search page, so any re-routing caused by the second gamer's
			// settings would show.
			Program.OnUi(() => AppStart.Page.RaiseGamePadButtonDown(GamePadButton.Y));
			Assert.True(AppStart.WaitFor(() => AppStart.Page is MIVEVEX.Xbox.UI.Search.SearchView));
			var repository = IoC.Get<IUserSettingsDataRepository>();
			var named = new List<string>();
			// The handler records which gamer each settings load names. It is added on the UI
			// thread, where the event is raised.
			Program.OnUi(() => repository.UserSettingsAvailable += (s, e) => named.Add(e.Gamer.Gamertag));

			// Second's own file holds NotifiedPresenceSharing true, so the repository can only
			// report it after reading that file.
			StoreNow("Second", "{\"GamerTag\":\"Second\",\"PromptedUserForUsageData\":true,\"NotifiedPresenceSharing\":true}");
			SignedInGamer.SignIn("Second", PlayerIndex.Two, true);

			Assert.True(AppStart.WaitFor(() => named.Contains("Second") && repository.GetNotifiedPresenceSharingForGamer("Second")));
			// Pending dispatcher work is drained first, so a late event naming Tester would be in
			// the list before the assert.
			Deployment.Current.Dispatcher.WaitUntilIdle(TimeSpan.FromSeconds(5));
			Assert.DoesNotContain("Tester", named);
			Assert.True(AppStart.WaitFor(() => AppStart.Page is MIVEVEX.Xbox.UI.Search.SearchView));
		}

		[Fact]
		public void Job5_AssociationLeadsThroughTheSuccessPageToHome()
		{
			try
			{
				// With the token service off, start-up stops on the association page in BaseState.
				// It is turned back on before the Live sign-in so that step succeeds.
				XAuthService.IsUnavailable = true;
				AppStart.Store("Tester", Prompted);
				AppStart.Start(null, "Tester");
				Assert.True(AppStart.WaitFor(() => ((AssociateUserViewModel)AppStart.Page.ViewModel).CurrentVisualStateName == "BaseState"));
				XAuthService.IsUnavailable = false;

				LiveSignIn();
				Assert.True(AppStart.WaitFor(() => AppStart.Page is AssociateSucceededView));
				Program.OnUi(() => Assert.Equal("Tester", IoC.Get<IAuthenticatedUserRepository>().AuthenticatedUser.GamerTag));
				// The success page's first button leads on to Home.
				AppStart.PressButton(() => VisualTreeQueryHelper.FindChildrenOfType<Button>(AppStart.Page).First());
				Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));
			}
			finally
			{
				XAuthService.IsUnavailable = false;
			}
		}

		[Fact]
		public void FailedTokenEndsOnTheAssociationPageWhichShowsTheFailedAssociation()
		{
			try
			{
				XAuthService.IsUnavailable = true;
				AppStart.Store("Tester", Prompted);
				AppStart.Start(null, "Tester");
				Assert.True(AppStart.WaitFor(() => ((AssociateUserViewModel)AppStart.Page.ViewModel).CurrentVisualStateName == "BaseState"));

				// Here the service stays off through the sign-in, so the page moves to
				// InvalidLoginState with the localized server-error text.
				LiveSignIn();
				Assert.True(AppStart.WaitFor(() =>
					((AssociateUserViewModel)AppStart.Page.ViewModel).CurrentVisualStateName == AssociateUserViewModel.InvalidLoginState
					&& ((AssociateUserViewModel)AppStart.Page.ViewModel).ValidationMessage == Localization.GetByLocalizationKey("ErrorPromptServerErrorMessage")));
			}
			finally
			{
				XAuthService.IsUnavailable = false;
			}
		}

		[Fact]
		public void Job6_SettingsFileIsReadAtSignInAndWrittenOnChange()
		{
			// SendUsageData true in the file must show in the repository after sign-in.
			AppStart.Store("Tester", "{\"GamerTag\":\"Tester\",\"PromptedUserForUsageData\":true,\"SendUsageData\":true}");
			AppStart.Start(null, "Tester");
			Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView));
			var repository = IoC.Get<IUserSettingsDataRepository>();
			Program.OnUi(() => Assert.True(repository.SendUsageData));

			// The wait checks both the new flag and SendUsageData, so writing one change keeps the
			// fields already in the file.
			Program.OnUi(() => repository.SetNotifiedPresenceSharingForGamer("Tester"));

			Assert.True(AppStart.WaitFor(() => Stored("Tester").NotifiedPresenceSharing && Stored("Tester").SendUsageData));
		}

		[Fact]
		public void Job7_UsageConsentIsAskedOnceStoredAndLeadsOn()
		{
			try
			{
				// Nothing is stored for Tester, so the consent page comes before the LIVE target.
				// Allowing leads on to the live hub and stores both flags.
				AppStart.Start("LIVE", "Tester");
				Assert.True(AppStart.WaitFor(() => AppStart.Page is UsageSettingView));
				Program.OnUi(() => ((UsageSettingViewModel)AppStart.Page.ViewModel).AllowUsageDataCommand.Execute(null));
				Assert.True(AppStart.WaitFor(() => AppStart.Page is LivePivotView && Stored("Tester").SendUsageData && Stored("Tester").PromptedUserForUsageData));

				// The second start, with authentication off, shows the consent page again.
				// Declining stores SendUsageData false but PromptedUserForUsageData true and ends
				// on Home.
				Settings.IsAuthenticationEnabled = false;
				AppStart.Start(null, "Tester");
				Assert.True(AppStart.WaitFor(() => AppStart.Page is UsageSettingView));
				Program.OnUi(() => ((UsageSettingViewModel)AppStart.Page.ViewModel).DontAllowUsageDataCommand.Execute(null));
				Assert.True(AppStart.WaitFor(() => AppStart.Page is HomeView && !Stored("Tester").SendUsageData && Stored("Tester").PromptedUserForUsageData));
			}
			finally
			{
				Settings.IsAuthenticationEnabled = true;
			}
		}

		/// <summary>
		/// Types a user name into the box the page focuses and a password into the next one, then presses "sign in".
		/// </summary>
		private static void LiveSignIn()
		{
			// Text goes to Program.Target(), so typing waits until the page has focused a TextBox.
			Assert.True(AppStart.WaitFor(() => FocusManager.GetFocusedElement() is TextBox));
			Program.OnUi(() => Program.Target().RaiseTextInput("tester@example.invalid"));
			// DPadDown moves focus to the next box, which takes the password.
			AppStart.Press(GamePadButton.DPadDown);
			Program.OnUi(() => Program.Target().RaiseTextInput("secret"));
			AppStart.PressButton(() => VisualTreeQueryHelper.FindChildrenOfType<Button>(AppStart.Page).First(b => (string)b.Content == "sign in"));
		}

		/// <summary>
		/// Puts a gamer's settings file on the running app's storage device.
		/// </summary>
		private static void StoreNow(string gamertag, string userModelJson)
		{
			// CreateDirectory also returns an existing folder. Tester's settings go to
			// <root>/MIVEVEXDataContainer/Tester.dat, the path Stored reads.
			var folder = Directory.CreateDirectory(Path.Combine(StorageDevice.RootFolder, "MIVEVEXDataContainer"));
			File.WriteAllText(Path.Combine(folder.FullName, gamertag + ".dat"), userModelJson);
		}

		private static UserModel Stored(string gamertag)
		{
			// The file is read again on every call, so a WaitFor poll sees later writes by the
			// app.
			return JsonConvert.DeserializeObject<UserModel>(File.ReadAllText(Path.Combine(StorageDevice.RootFolder, "MIVEVEXDataContainer", gamertag + ".dat")));
		}
	}
}
