namespace MIVEVEX.Xbox.Tests
{
	using System;
	using System.IO;
	using System.Linq;
	using System.Threading;
	using System.Windows.Controls;
	using System.Windows.Input;

	using GalaSoft.MvvmLight.Messaging;

	using Microsoft.SilverlightMediaFramework.Core;

	using Microsoft.Xna.Framework.GamerServices;
	using Microsoft.Xna.Framework.Storage;

	using MIVEVEX.Xbox.Common.Helpers;
	using MIVEVEX.Xbox.Common.InversionOfControl;
	using MIVEVEX.Xbox.UI;

	using XboxHost;

	/// <summary>
	/// Starts the app as the host does, against the replacement server, after ending the app an
	/// earlier test started and signing its gamers out; each start gets a storage device of its own,
	/// empty but for what Store put there.
	/// </summary>
	internal static class AppStart
	{
		private static App app;

		private static string storage;

		/// <summary>
		/// Stores a gamer's settings file for the next start.
		/// </summary>
		public static void Store(string gamertag, string userModelJson)
		{
			storage = storage ?? Path.Combine(Path.GetTempPath(), "MIVEVEX.Xbox.Tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(storage, "MIVEVEXDataContainer"));
			File.WriteAllText(Path.Combine(storage, "MIVEVEXDataContainer", gamertag + ".dat"), userModelJson);
		}

		public static App Start(string launchData, params string[] gamertags)
		{
			var origin = TestServer.Origin;
			End();
			StorageDevice.RootFolder = storage ?? Path.Combine(Path.GetTempPath(), "MIVEVEX.Xbox.Tests", Guid.NewGuid().ToString("N"));
			storage = null;
			return app = Program.Start(origin, launchData, gamertags);
		}

		/// <summary>
		/// Joins the parts as the start does (AppModule), with no app running and nobody signed in, for
		/// tests of the services and providers alone.
		/// </summary>
		public static void Join()
		{
			var origin = TestServer.Origin;
			End();
			IoC.Initialize(new AppModule());
		}

		/// <summary>
		/// Presses a controller button on the focused element of the page shown (or the page), as the
		/// host does.
		/// </summary>
		public static void Press(GamePadButton button)
		{
			Program.OnUi(() => Program.Target().RaiseGamePadButtonDown(button));
		}

		/// <summary>
		/// Moves the focus to the button found once it is there, and presses A on it.
		/// </summary>
		public static void PressButton(Func<Button> find)
		{
			Button button = null;
			if (!WaitFor(() => (button = find()) != null))
			{
				throw new InvalidOperationException("No such button on " + Page);
			}
			Program.OnUi(() => button.Focus());
			// A collection may come at any moment; a command held only weakly is then gone.
			GC.Collect();
			Press(GamePadButton.A);
		}

		private static void End()
		{
			if (app != null)
			{
				// A player left playing would end into the next test's app (the messenger is shared).
				Program.OnUi(() => VisualTreeQueryHelper.FindChildrenOfType<SMFPlayer>(Page).ToList().ForEach(p => p.Stop()));
				Program.OnUi(() => app.Shutdown());
				app = null;
			}
			Messenger.Reset();
			foreach (var gamer in Gamer.SignedInGamers.ToList())
			{
				SignedInGamer.SignOut(gamer);
			}
		}

		/// <summary>
		/// The page shown; read it on the UI thread (in WaitFor or Program.OnUi).
		/// </summary>
		public static CoreView Page
		{
			get { return ((Frame)app.RootVisual).Content as CoreView; }
		}

		/// <summary>
		/// Checks the condition on the UI thread every 50 ms, for at most 10 seconds; a condition that
		/// throws (a view not there yet) is not met.
		/// </summary>
		public static bool WaitFor(Func<bool> condition)
		{
			for (var end = DateTime.UtcNow.AddSeconds(10); DateTime.UtcNow < end; Thread.Sleep(50))
			{
				bool met = false;
				Program.OnUi(() => { try { met = condition(); } catch (Exception) { } });
				if (met)
				{
					return true;
				}
			}
			return false;
		}
	}
}
