// Stand-in for the console's part in starting the app, and no more: it runs the UI thread, signs in
// the gamers named on its command line, passes the init parameters (the settings that point the app at
// the replacement server, and optional XboxLaunchData for a deep link), creates the app's App and
// raises Startup, reads the console's inputs from standard input, one a line:
//   A, B, X, Y, Search, Up, Down, Left, Right   a controller press on the focused element of the page
//                                              shown (or the page)
//   type <text>                                 the console's keyboard types the text there
//   signin <gamertag>, signout <gamertag>       a gamer signs in or out
//   say <phrase>                                a voice command
//   kinect on|off                               the Kinect sensor is connected (tracking player one)
//                                              or not
//   live off|on                                 Xbox LIVE can't be reached (a gamer who signs in gets
//                                              no token: account association, job 5), or can again
//   parental <highest rating> allow|deny|block  the console's family settings (parental control, job
//                                              32): content rated higher needs the parent's
//                                              confirmation, answered allow or deny; with block the
//                                              signed-in gamers may not see it
//   parental off                                no limit, and the gamers may see everything again
// and prints what the screen would show: each page navigated to and, once settled, the state of its
// view model and of the views inside it, the focus when it moved, and each of the console's guide
// screens the app opened. It ends on end of input, "quit" or app exit.
//
//   XboxHost [gamertag ...] --server http://127.0.0.1:5080 [--launch "VIDEO/id"]
namespace XboxHost
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;
	using System.Text;
	using System.Threading;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;

	using Microsoft.Xbox.Controls;
	using Microsoft.Xbox.Input;
	using Microsoft.Xbox.Security.XAuth;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.GamerServices;

	using MIVEVEX.Xbox.Common.Helpers;
	using MIVEVEX.Xbox.UI;
	using MIVEVEX.Xbox.UI.SharedItemViews;

	public static class Program
	{
		private static App app;

		private static int Main(string[] args)
		{
			string server = "http://127.0.0.1:5080", launchData = null;
			var gamertags = new List<string>();
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--server") server = args[++i];
				else if (args[i] == "--launch") launchData = args[++i];
				else gamertags.Add(args[i]);
			}
			Start(server, launchData, gamertags.ToArray());
			((Frame)app.RootVisual).Navigated += (s, e) => Console.WriteLine("navigated: " + e.Content.GetType().Name);

			string last = null;
			object focus = null;
			while (true)
			{
				last = PrintWhenSettled(last);
				PrintGuide();
				OnUi(() =>
				{
					if (FocusManager.GetFocusedElement() != focus)
					{
						focus = FocusManager.GetFocusedElement();
						Console.WriteLine("focus: " + FocusName(focus));
					}
				});
				if (app.IsShutDown)
				{
					Console.WriteLine("app exited");
					return 0;
				}
				string line = Console.ReadLine();
				if (line == null || line.Trim() == "quit")
				{
					return 0;
				}
				line = line.Trim();
				Console.WriteLine("> " + line);
				string word = line.Split(' ')[0].ToLowerInvariant(), rest = line.Substring(word.Length).Trim();
				GamePadButton button;
				if (Enum.TryParse(line, true, out button) || Enum.TryParse("DPad" + line, true, out button))
				{
					OnUi(() => Target().RaiseGamePadButtonDown(button));
				}
				else if (word == "type")
				{
					OnUi(() => Target().RaiseTextInput(rest));
				}
				else if (word == "signin")
				{
					OnUi(() => SignedInGamer.SignIn(rest, (PlayerIndex)Enumerable.Range(0, 4).First(i => Gamer.SignedInGamers.All(g => (int)g.PlayerIndex != i)), true));
				}
				else if (word == "signout")
				{
					OnUi(() => SignedInGamer.SignOut(Gamer.SignedInGamers.First(g => g.Gamertag == rest)));
				}
				else if (word == "say")
				{
					OnUi(() =>
					{
						if (!VuiBar.Current.Recognize(rest))
						{
							Console.WriteLine("voice: not recognized");
						}
					});
				}
				else if (word == "kinect")
				{
					// A connected sensor tracks player one, who still holds the controller.
					Kinect.SetInputModality(Microsoft.Xbox.Input.InputModality.Gamepad, rest == "on" ? new UserInformation(1, 0) : null);
					Kinect.SetDeviceStatus(rest == "on" ? KinectDeviceStatus.Connected : KinectDeviceStatus.NotConnected);
				}
				else if (word == "live")
				{
					XAuthService.IsUnavailable = rest == "off";
				}
				else if (word == "parental")
				{
					string[] settings = rest.Split(' ');
					bool off = settings[0] == "off";
					OnUi(() =>
					{
						ContentRating.RatingLimit = off ? int.MaxValue : int.Parse(settings[0], CultureInfo.InvariantCulture);
						ContentRating.ConfirmationAnswer = off || settings[1] == "allow";
						foreach (SignedInGamer gamer in Gamer.SignedInGamers)
						{
							gamer.Privileges.AllowUnsafeProgramming = off || settings[1] != "block";
						}
					});
				}
			}
		}

		private static int signIns, upSells, messageBoxes, sharing, posts, confirmations, controllerRequired, troubleshooting;

		/// <summary>
		/// One line for each of the console's guide screens the app opened since the last call.
		/// </summary>
		private static void PrintGuide()
		{
			// The parental confirmation comes before playback, and so before the upsell.
			for (; confirmations < ContentRating.ConfirmationsShown; confirmations++)
				Console.WriteLine("guide: parental confirmation answered " + (ContentRating.ConfirmationAnswer ? "allow" : "deny"));
			for (; signIns < SignedInGamer.SignInRequests.Count; signIns++)
				Console.WriteLine("guide: sign-in");
			for (; upSells < SignedInGamer.UpSellRequests.Count; upSells++)
				Console.WriteLine("guide: upsell (Gold membership) for " + SignedInGamer.UpSellRequests[upSells]);
			for (; messageBoxes < MessageBox.Shown.Count; messageBoxes++)
			{
				var box = MessageBox.Shown[messageBoxes];
				Console.WriteLine("guide: message box \"" + box.Title + "\" [" + string.Join(", ", box.Buttons ?? new string[0]) + "] answered " + (MessageBox.AnswerCancelled ? "cancel" : (box.Buttons ?? new[] { "OK" }).FirstOrDefault()));
			}
			for (; sharing < VideoSharing.Requests.Count; sharing++)
				Console.WriteLine("guide: sharing consent for " + VideoSharing.Requests[sharing] + " answered " + (VideoSharing.ConsentAnswer ? "yes" : "no"));
			for (; posts < SocialNetworkLinkPost.Posts.Count; posts++)
				Console.WriteLine("guide: link post " + SocialNetworkLinkPost.Posts[posts].TitleUri + " by " + SocialNetworkLinkPost.Posts[posts].PostedBy.Gamertag);
			for (; controllerRequired < NuiGuide.ControllerRequiredShownCount; controllerRequired++)
				Console.WriteLine("guide: Kinect controller required");
			for (; troubleshooting < NuiGuide.TroubleshootingShownCount; troubleshooting++)
				Console.WriteLine("guide: Kinect troubleshooting");
		}

		/// <summary>
		/// What the focused element shows: a button's text or its item's title, else its name or kind.
		/// </summary>
		private static string FocusName(object focused)
		{
			var element = focused as FrameworkElement;
			var button = focused as Button;
			string text = button == null ? null : button.Content as string ?? VisualTreeQueryHelper.FindChildrenOfType<TextBlock>(button).Select(t => t.Text).FirstOrDefault(t => !string.IsNullOrEmpty(t));
			return element == null ? "nothing" : !string.IsNullOrEmpty(text) ? text : element.Name ?? element.GetType().Name;
		}

		/// <summary>
		/// Signs the gamers in (player one first), then creates the app and raises Startup with the init
		/// parameters that point it at the server.
		/// </summary>
		public static App Start(string server, string launchData, params string[] gamertags)
		{
			server = server.TrimEnd('/');
			var initParams = new Dictionary<string, string>
			{
				{ "VideoApiBaseUrl", server + "/v1/" },
				{ "GameApiBaseUrl", server + "/legacy/v1/" },
				{ "LiveStreamUrl", server + "/live/on-now.m3u8" },
				{ "FullAvatarUrlTemplate", server + "/avatars/{0}/avatar-body.png" },
				{ "BackgroundHomeUri", server + "/img/bg-home.jpg" },
				{ "BackgroundLiveUri", server + "/img/bg-live.jpg" }
			};
			if (launchData != null)
			{
				initParams["XboxLaunchData"] = launchData;
			}

			// The console's region.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
			for (int i = 0; i < gamertags.Length; i++)
			{
				SignedInGamer.SignIn(gamertags[i], (PlayerIndex)i, true);
			}
			OnUi(() =>
			{
				app = new App();
				app.RaiseStartup(initParams);
			});
			return app;
		}

		/// <summary>
		/// The focused element when it is on the page shown, else the page.
		/// </summary>
		public static UIElement Target()
		{
			var page = (UIElement)((Frame)app.RootVisual).Content;
			for (var element = FocusManager.GetFocusedElement() as DependencyObject; element != null; element = VisualTreeHelper.GetParent(element))
			{
				if (element == page)
				{
					return (UIElement)FocusManager.GetFocusedElement();
				}
			}
			return page;
		}

		public static void OnUi(Action action)
		{
			var done = new ManualResetEventSlim();
			Deployment.Current.Dispatcher.BeginInvoke(() => { try { action(); } finally { done.Set(); } });
			done.Wait(TimeSpan.FromSeconds(10));
		}

		/// <summary>
		/// Waits until the screen stops changing for over a second (replies arrive on their own time, and the app
		/// puts some steps off by a second), then prints it if it changed.
		/// </summary>
		private static string PrintWhenSettled(string last)
		{
			string screen = null;
			for (int stable = 0, i = 0; stable < 12 && i < 60; i++)
			{
				Thread.Sleep(100);
				Deployment.Current.Dispatcher.WaitUntilIdle(TimeSpan.FromSeconds(5));
				string now = null;
				OnUi(() => now = Describe());
				stable = now == screen ? stable + 1 : 0;
				screen = now;
			}
			if (screen != last)
			{
				Console.Write(screen);
			}
			return screen;
		}

		public static string Describe()
		{
			var page = ((Frame)app.RootVisual).Content as CoreView;
			if (page == null)
			{
				return string.Empty;
			}
			var text = new StringBuilder("page " + page.GetType().Name + Describe(page.ViewModel, "  "));
			// Item views show in their list's count and titles.
			foreach (var view in VisualTreeQueryHelper.FindChildrenOfType<CoreView>(page).Where(v => !(v.ViewModel is SharedItemViewModel)))
			{
				text.Append("  view " + view.GetType().Name + Describe(view.ViewModel, "    "));
			}
			return text.ToString();
		}

		private static string Describe(CoreViewModel viewModel, string indent)
		{
			if (viewModel == null)
			{
				return "\n";
			}
			var text = new StringBuilder(" (" + viewModel.GetType().Name + ")\n");
			foreach (var property in viewModel.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 0 && p.DeclaringType.Namespace.StartsWith("MIVEVEX")).OrderBy(p => p.Name))
			{
				object value;
				try { value = property.GetValue(viewModel); } catch { continue; }
				string shown = Show(value);
				if (shown != null)
				{
					text.Append(indent + property.Name + " = " + shown + "\n");
				}
			}
			return text.ToString();
		}

		/// <summary>
		/// Plain values as they are, lists as their count and first titles, models as their title; services and commands not at all.
		/// </summary>
		private static string Show(object value)
		{
			if (value == null || value is string || value is bool || value is Enum || value is Uri || value.GetType().IsPrimitive || value is DateTime || value is TimeSpan)
			{
				return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
			}
			var list = value as IEnumerable;
			if (list != null)
			{
				var items = list.Cast<object>().ToList();
				return items.Count + " items" + (items.Count > 0 ? ": " + string.Join(", ", items.Take(4).Select(Title)) : string.Empty);
			}
			return value.GetType().Namespace.StartsWith("MIVEVEX.Xbox.Models") ? Title(value) : null;
		}

		private static string Title(object item)
		{
			foreach (var property in item.GetType().GetProperties())
			{
				object value = property.GetIndexParameters().Length == 0 ? property.GetValue(item) : null;
				if ((property.Name == "Title" || property.Name == "SearchQuery") && value is string)
				{
					return (string)value;
				}
				if (value != null && value.GetType().IsClass && value.GetType().Namespace == "MIVEVEX.Xbox.Models")
				{
					return Title(value);
				}
			}
			return item.GetType().Name;
		}
	}
}
