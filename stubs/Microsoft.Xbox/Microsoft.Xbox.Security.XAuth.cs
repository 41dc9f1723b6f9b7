// Stand-in for the Xbox 360 SDK's Microsoft.Xbox.Security.XAuth: the console's Xbox LIVE token
// service. A token request answers for the gamer signed in at that player index with a token whose
// UserId is a stable number derived from the gamertag and whose bytes are a small SAML-like
// assertion naming the gamer and the requested URN. Completed is raised once on the UI thread.
// GetTokenAsync throws at once when the service is not started or no gamer is signed in to LIVE at
// that index, or while the host/test sets XAuthService.IsUnavailable (LIVE cannot be reached).
// Host/test record: XAuthService.IsStarted.
namespace Microsoft.Xbox.Security.XAuth
{
	using System;
	using System.Linq;
	using System.Security;
	using System.Text;
	using System.Windows;
	using Microsoft.Xna.Framework.GamerServices;

	public static class XAuthService
	{
		public static bool IsStarted { get; private set; }

		public static bool IsUnavailable { get; set; }

		public static void Start(bool bypassNsalCheck)
		{
			IsStarted = true;
		}
	}

	public class XAuthToken
	{
		private readonly byte[] bytes;

		internal XAuthToken(string gamertag, Uri urn)
		{
			ulong hash = 14695981039346656037UL;
			foreach (char c in gamertag)
			{
				hash = (hash ^ c) * 1099511628211UL;
			}

			this.UserId = 0x0009000000000000UL | (hash & 0xFFFFFFFFFFFFUL);
			this.bytes = Encoding.UTF8.GetBytes(string.Format(
				"<Assertion Issuer=\"xauth\" Audience=\"{0}\"><Subject UserId=\"{1}\" Gamertag=\"{2}\"/></Assertion>",
				SecurityElement.Escape(urn.OriginalString),
				this.UserId,
				SecurityElement.Escape(gamertag)));
		}

		public ulong UserId { get; private set; }

		public byte[] GetBytes()
		{
			return (byte[])this.bytes.Clone();
		}
	}

	public class XAuthTokenRequestCompletedEventArgs : EventArgs
	{
		internal XAuthTokenRequestCompletedEventArgs(XAuthToken token)
		{
			this.Token = token;
		}

		public XAuthToken Token { get; private set; }
	}

	public class XAuthTokenRequest
	{
		public event EventHandler<XAuthTokenRequestCompletedEventArgs> Completed;

		public void GetTokenAsync(int playerIndex, Uri urn)
		{
			SignedInGamer gamer = Gamer.SignedInGamers.FirstOrDefault(g => (int)g.PlayerIndex == playerIndex && g.IsSignedInToLive);
			if (!XAuthService.IsStarted || XAuthService.IsUnavailable || gamer == null)
			{
				throw new InvalidOperationException("No gamer is signed in to Xbox LIVE at player index " + playerIndex + ".");
			}

			var token = new XAuthToken(gamer.Gamertag, urn);
			Deployment.Current.Dispatcher.BeginInvoke(() =>
			{
				if (this.Completed != null)
				{
					this.Completed(this, new XAuthTokenRequestCompletedEventArgs(token));
				}
			});
		}
	}
}
