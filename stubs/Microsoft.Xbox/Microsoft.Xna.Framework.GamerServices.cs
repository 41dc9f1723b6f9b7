// Stand-in for the Xbox 360 flavour of Microsoft.Xna.Framework.GamerServices: signed-in gamers with
// their privileges, presence and profile, the guide (sign-in, up-sell, message boxes, the Kinect
// "controller required" screen), parental-control checks, video-sharing consent and social link
// posts. Nothing is shown; every asynchronous call raises its completion once on the UI thread with
// the user state it was given. Host/test controls and records:
//   SignedInGamer.SignIn(gamertag, index, isSignedInToLive) adds a gamer and raises SignedIn;
//   SignedInGamer.SignOut(gamer) removes it and raises SignedOut;
//   gamer.Privileges.AllowXxx are settable. Premium video (Xbox LIVE Gold) is a purchase: every
//   stand-in gamer lacks it (as it lacks AllowPurchaseContent) and ShowUpSell grants nothing; only a
//   test's own assignment of Privileges.AllowPremiumVideo grants it;
//   SignedInGamer.SignInRequests / UpSellRequests record the sign-in and up-sell guides shown;
//   gamer.Presence holds the presence mode and properties the app set;
//   Guide.IsVisible is set by the host while the guide is open;
//   MessageBox.Shown lists opened boxes (title, text, buttons, index); MessageBox.AnswerCancelled;
//   ContentRating.RatingLimit (default: no limit) decides CanAccess; ContentRating.ConfirmationAnswer
//   (default true) is the parent's answer when restricted content asks for confirmation, and
//   ContentRating.ConfirmationsShown counts those confirmations;
//   VideoSharing.ConsentAnswer (default true) and VideoSharing.Requests;
//   SocialNetworkLinkPost.Posts lists posted links; NuiGuide.ControllerRequiredShownCount and
//   NuiGuide.TroubleshootingShownCount.
namespace Microsoft.Xna.Framework.GamerServices
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.IO;
	using System.Windows;
	using Microsoft.Xna.Framework;

	/// <summary>
	/// Imitates the console's gamer services without showing any guide. SignIn and SignOut change
	/// the shared list behind Gamer.SignedInGamers under a lock, then queue SignedIn or SignedOut
	/// on the UI dispatcher. Content-access, message-box and video-sharing confirmations read the
	/// host's answer when called and raise their completion later on that dispatcher, as does the
	/// controller-required screen. Each handler is looked up when the queued work runs, so one
	/// attached right after the call still gets it. Other show and post calls only count or record
	/// the request.
	/// </summary>
	public static class Guide
	{
		/// <summary>
		/// Settable here so the host can mark the guide as open; in XNA, Guide.IsVisible is
		/// read-only and reflects the system guide.
		/// </summary>
		public static bool IsVisible { get; set; }
	}

	public abstract class Gamer
	{
		internal static readonly List<SignedInGamer> SignedInList = new List<SignedInGamer>();

		private static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection(SignedInList);

		public static SignedInGamerCollection SignedInGamers
		{
			get { return signedInGamers; }
		}

		public string Gamertag { get; protected set; }
	}

	public class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
	{
		internal SignedInGamerCollection(IList<SignedInGamer> list)
			: base(list)
		{
		}
	}

	public class SignedInEventArgs : EventArgs
	{
		internal SignedInEventArgs(SignedInGamer gamer)
		{
			this.Gamer = gamer;
		}

		public SignedInGamer Gamer { get; private set; }
	}

	public class SignedOutEventArgs : EventArgs
	{
		internal SignedOutEventArgs(SignedInGamer gamer)
		{
			this.Gamer = gamer;
		}

		public SignedInGamer Gamer { get; private set; }
	}

	public class GamerPrivileges
	{
		internal GamerPrivileges()
		{
			this.AllowUnsafeProgramming = true;
			this.AllowSocialNetworkAccess = true;
		}

		public bool AllowPremiumVideo { get; set; }

		public bool AllowUnsafeProgramming { get; set; }

		public bool AllowSocialNetworkAccess { get; set; }

		public bool AllowPurchaseContent { get; set; }
	}

	public class GamerPresence
	{
		internal GamerPresence()
		{
			this.Properties = new Dictionary<string, object>();
		}

		public string PresenceModeString { get; set; }

		public IDictionary<string, object> Properties { get; private set; }
	}

	public class GamerProfile
	{
		public Stream GetGamerPicture()
		{
			// Returns an empty stream, where XNA's GetGamerPicture returns the gamer's picture
			// image.
			return new MemoryStream(new byte[0]);
		}
	}

	public class SignedInGamer : Gamer
	{
		static SignedInGamer()
		{
			SignInRequests = new List<int>();
			UpSellRequests = new List<string>();
		}

		private SignedInGamer(string gamertag, PlayerIndex playerIndex, bool isSignedInToLive)
		{
			this.Gamertag = gamertag;
			this.PlayerIndex = playerIndex;
			this.IsSignedInToLive = isSignedInToLive;
			this.Presence = new GamerPresence();
			this.Privileges = new GamerPrivileges();
		}

		public static event EventHandler<SignedInEventArgs> SignedIn;

		public static event EventHandler<SignedOutEventArgs> SignedOut;

		public static List<int> SignInRequests { get; private set; }

		public static List<string> UpSellRequests { get; private set; }

		public bool IsSignedInToLive { get; private set; }

		public PlayerIndex PlayerIndex { get; private set; }

		public GamerPresence Presence { get; private set; }

		public GamerPrivileges Privileges { get; private set; }

		public static SignedInGamer SignIn(string gamertag, PlayerIndex playerIndex, bool isSignedInToLive)
		{
			var gamer = new SignedInGamer(gamertag, playerIndex, isSignedInToLive);
			lock (Gamer.SignedInList)
			{
				Gamer.SignedInList.Add(gamer);
			}

			Deployment.Current.Dispatcher.BeginInvoke(() =>
			{
				if (SignedIn != null)
				{
					SignedIn(gamer, new SignedInEventArgs(gamer));
				}
			});
			return gamer;
		}

		public static void SignOut(SignedInGamer gamer)
		{
			lock (Gamer.SignedInList)
			{
				Gamer.SignedInList.Remove(gamer);
			}

			Deployment.Current.Dispatcher.BeginInvoke(() =>
			{
				if (SignedOut != null)
				{
					SignedOut(gamer, new SignedOutEventArgs(gamer));
				}
			});
		}

		public static void ShowSignIn(int paneCount, bool onlineOnly)
		{
			SignInRequests.Add(paneCount);
		}

		public static void ShowSignInForTrackedUser(int trackingId, bool onlineOnly)
		{
			SignInRequests.Add(1);
		}

		public GamerProfile GetProfile()
		{
			return new GamerProfile();
		}

		public void ShowUpSell()
		{
			UpSellRequests.Add(this.Gamertag);
		}

		public void ShowUpSell(int trackingId)
		{
			UpSellRequests.Add(this.Gamertag);
		}
	}

	public enum ContentAccessType
	{
		PlayContent
	}

	public class ContentAccessConfirmationCompletedEventArgs : AsyncCompletedEventArgs
	{
		internal ContentAccessConfirmationCompletedEventArgs(bool result, object userState)
			: base(null, false, userState)
		{
			this.Result = result;
		}

		public bool Result { get; private set; }
	}

	public class ContentRating
	{
		private static readonly ContentRating unrated = new ContentRating(0, null, -1);

		static ContentRating()
		{
			RatingLimit = int.MaxValue;
			ConfirmationAnswer = true;
		}

		public ContentRating(int contentType, string ratingSystem, int rating)
		{
			this.Rating = rating;
		}

		public static event EventHandler<ContentAccessConfirmationCompletedEventArgs> AccessConfirmationCompleted;

		public static ContentRating Unrated
		{
			get { return unrated; }
		}

		public static int RatingLimit { get; set; }

		public static bool ConfirmationAnswer { get; set; }

		public static int ConfirmationsShown { get; private set; }

		internal int Rating { get; private set; }

		public static bool CanAccess(SignedInGamer[] gamers, ContentRating rating)
		{
			return rating == unrated || rating.Rating <= RatingLimit;
		}

		public static void CanAccessAsync(SignedInGamer[] gamers, ContentAccessType accessType, ContentRating rating, object userState)
		{
			bool result = CanAccess(gamers, rating);
			if (!result)
			{
				ConfirmationsShown++;
				result = ConfirmationAnswer;
			}

			Deployment.Current.Dispatcher.BeginInvoke(() =>
			{
				if (AccessConfirmationCompleted != null)
				{
					AccessConfirmationCompleted(null, new ContentAccessConfirmationCompletedEventArgs(result, userState));
				}
			});
		}
	}

	public enum MessageBoxIcon
	{
		None
	}

	public class MessageBoxCompletedEventArgs : AsyncCompletedEventArgs
	{
		internal MessageBoxCompletedEventArgs(bool cancelled, object userState)
			: base(null, cancelled, userState)
		{
		}
	}

	public class MessageBox
	{
		static MessageBox()
		{
			Shown = new List<MessageBox>();
		}

		public static List<MessageBox> Shown { get; private set; }

		public static bool AnswerCancelled { get; set; }

		public string Title { get; set; }

		public string Text { get; set; }

		public MessageBoxIcon Icon { get; set; }

		public IList<string> Buttons { get; set; }

		public int? PlayerIndex { get; private set; }

		public int? TrackingId { get; private set; }

		public event EventHandler<MessageBoxCompletedEventArgs> Completed;

		public void OpenAsync(int playerIndex)
		{
			this.Open(null, playerIndex, null);
		}

		public void OpenAsync(int trackingId, int playerIndex)
		{
			this.Open(trackingId, playerIndex, null);
		}

		public void OpenAsync(object userState)
		{
			this.Open(null, null, userState);
		}

		public void OpenAsync(int trackingId, object userState)
		{
			this.Open(trackingId, null, userState);
		}

		private void Open(int? trackingId, int? playerIndex, object userState)
		{
			this.TrackingId = trackingId;
			this.PlayerIndex = playerIndex;
			lock (Shown)
			{
				Shown.Add(this);
			}

			bool cancelled = AnswerCancelled;
			Deployment.Current.Dispatcher.BeginInvoke(() =>
			{
				if (this.Completed != null)
				{
					this.Completed(this, new MessageBoxCompletedEventArgs(cancelled, userState));
				}
			});
		}
	}

	public class VideoSharingConfirmationCompletedEventArgs : AsyncCompletedEventArgs
	{
		internal VideoSharingConfirmationCompletedEventArgs(bool isEnabled, object userState)
			: base(null, false, userState)
		{
			this.IsEnabled = isEnabled;
		}

		public bool IsEnabled { get; private set; }
	}

	public static class VideoSharing
	{
		static VideoSharing()
		{
			ConsentAnswer = true;
			Requests = new List<string>();
		}

		public static event EventHandler<VideoSharingConfirmationCompletedEventArgs> ConfirmationCompleted;

		public static bool ConsentAnswer { get; set; }

		public static List<string> Requests { get; private set; }

		public static void ConfirmAsync(SignedInGamer gamer, object userState)
		{
			Confirm(gamer, userState);
		}

		public static void ConfirmAsync(SignedInGamer gamer, int trackingId, object userState)
		{
			Confirm(gamer, userState);
		}

		private static void Confirm(SignedInGamer gamer, object userState)
		{
			Requests.Add(gamer.Gamertag);
			bool answer = ConsentAnswer;
			Deployment.Current.Dispatcher.BeginInvoke(() =>
			{
				if (ConfirmationCompleted != null)
				{
					ConfirmationCompleted(null, new VideoSharingConfirmationCompletedEventArgs(answer, userState));
				}
			});
		}
	}

	public class SocialNetworkLinkPost
	{
		static SocialNetworkLinkPost()
		{
			Posts = new List<SocialNetworkLinkPost>();
		}

		public static List<SocialNetworkLinkPost> Posts { get; private set; }

		public string Title { get; set; }

		public Uri TitleUri { get; set; }

		public string PictureCaption { get; set; }

		public string PictureDescription { get; set; }

		public Uri PictureUri { get; set; }

		public int PreviewWidth { get; private set; }

		public int PreviewHeight { get; private set; }

		public SignedInGamer PostedBy { get; private set; }

		public void SetPreviewImageData(int width, int height, int[] pixels)
		{
			if (pixels.Length != width * height)
			{
				throw new ArgumentException("The pixel data does not match the image size.");
			}

			this.PreviewWidth = width;
			this.PreviewHeight = height;
		}

		public void PostAsync(SignedInGamer gamer)
		{
			this.PostedBy = gamer;
			lock (Posts)
			{
				Posts.Add(this);
			}
		}

		public void PostAsync(SignedInGamer gamer, int trackingId)
		{
			this.PostAsync(gamer);
		}
	}

	public class NuiControllerRequiredCompletedEventArgs : EventArgs
	{
	}

	public static class NuiGuide
	{
		public static event EventHandler<NuiControllerRequiredCompletedEventArgs> ShowControllerRequiredCompleted;

		public static int ControllerRequiredShownCount { get; private set; }

		public static int TroubleshootingShownCount { get; private set; }

		public static void ShowTroubleshootingAsync(int trackingId, object userState)
		{
			TroubleshootingShownCount++;
		}

		public static void ShowControllerRequiredAsync(int trackingId, object userState)
		{
			ControllerRequiredShownCount++;
			Deployment.Current.Dispatcher.BeginInvoke(() =>
			{
				if (ShowControllerRequiredCompleted != null)
				{
					ShowControllerRequiredCompleted(null, new NuiControllerRequiredCompletedEventArgs());
				}
			});
		}
	}
}
