// Stand-in for the media player framework's player control (Microsoft.SilverlightMediaFramework.Core):
// SMFPlayer, which the player page's XAML names, and its event arguments. It decodes nothing and
// plays no ads. When it is loaded with a Playlist, is given one while loaded, or its Playlist gets
// its first item while loaded and idle, it plays the first item on the UI thread: PlayState
// Buffering; on the next dispatcher turn either MediaFailed (an item without an absolute
// MediaSource, or NextItem = Fail; PlayState Stopped) or MediaOpened with
// CurrentPlaylistItem.Duration = StandInDuration and PlayState Playing. PlaybackPosition then advances
// from the item's StartPosition by 0.25 s every 0.25 s, raising TimelineChanged, until it reaches the
// duration: PlayState Stopped, MediaEnded. Stop()/Dispose() end playback. A controller B press
// routed to the player raises Back. The voice bar commands are not modelled.
// Host/test controls: SMFPlayer.StandInDuration (length of every opened item, default 10 s);
// SMFPlayer.NextItem = Fail or BufferForever makes the next item played fail or stay Buffering
// (used once, then back to Play).
namespace Microsoft.SilverlightMediaFramework.Core
{
	using System;
	using System.Collections.ObjectModel;
	using System.Collections.Specialized;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Threading;
	using Microsoft.SilverlightMediaFramework.Core.Media;
	using Microsoft.SilverlightMediaFramework.Plugins.Primitives;
	using Microsoft.SilverlightMediaFramework.Plugins.Primitives.Advertising;
	using Microsoft.SilverlightMediaFramework.Utilities.Metadata;

	public class CustomEventArgs<T> : EventArgs
	{
		public CustomEventArgs(T value)
		{
			this.Value = value;
		}

		public T Value { get; private set; }
	}

	public class MediaTransport
	{
		public bool IsPlayCountUsageEnabled { get; set; }
	}

	public class SMFPlayer : Control
	{
		private readonly DispatcherTimer positionTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(0.25) };

		private ObservableCollection<PlaylistItem> playlist;

		private PlaylistItem opening;

		private bool isLoaded;

		public SMFPlayer()
		{
			this.GlobalConfigMetadata = new MetadataCollection();
			this.MediaTransport = new MediaTransport();
			this.positionTimer.Tick += this.OnPositionTick;
			this.Loaded += this.OnLoaded;
			this.Unloaded += (sender, e) => this.isLoaded = false;
			this.GamePadButtonDown += this.OnGamePadButtonDown;
		}

		public enum RetryStateEnum
		{
			Initial
		}

		public enum StandInOutcome
		{
			Play,
			Fail,
			BufferForever
		}

		public static TimeSpan StandInDuration { get; set; } = TimeSpan.FromSeconds(10);

		public static StandInOutcome NextItem { get; set; }

		public event EventHandler MediaOpened;

		public event EventHandler MediaEnded;

		public event EventHandler<CustomEventArgs<Exception>> MediaFailed;

		public event EventHandler<CustomEventArgs<MediaPluginState>> PlayStateChanged;

		public event EventHandler Back;

		public event EventHandler TimelineChanged;

		public event EventHandler<CustomEventArgs<IAdSource>> AdSucceeded;

		public event EventHandler<CustomEventArgs<IAdSource>> AdFailed;

		public ObservableCollection<PlaylistItem> Playlist
		{
			get
			{
				return this.playlist;
			}
			set
			{
				if (this.playlist != null)
				{
					this.playlist.CollectionChanged -= this.OnPlaylistChanged;
				}

				this.playlist = value;
				if (value != null)
				{
					value.CollectionChanged += this.OnPlaylistChanged;
				}

				if (this.isLoaded)
				{
					this.PlayFirstItem();
				}
			}
		}

		public MetadataCollection GlobalConfigMetadata { get; private set; }

		public MediaTransport MediaTransport { get; private set; }

		public MediaPluginState PlayState { get; private set; }

		public PlaylistItem CurrentPlaylistItem { get; private set; }

		public RetryStateEnum RetryState { get; private set; }

		public bool IsAdvertising { get; private set; }

		public bool IsScrubbing { get; private set; }

		public TimeSpan PlaybackPosition { get; private set; }

		public void Stop()
		{
			this.opening = null;
			this.positionTimer.Stop();
			this.SetPlayState(MediaPluginState.Stopped);
		}

		public void Dispose()
		{
			this.Stop();
		}

		public void AddDefaultVuiBarCommands()
		{
		}

		public void RemoveDefaultVuiBarCommands()
		{
		}

		private void OnLoaded(object sender, RoutedEventArgs e)
		{
			this.isLoaded = true;
			if (this.CurrentPlaylistItem == null)
			{
				this.PlayFirstItem();
			}
		}

		private void OnPlaylistChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (this.isLoaded && this.CurrentPlaylistItem == null)
			{
				this.PlayFirstItem();
			}
		}

		private void PlayFirstItem()
		{
			this.Stop();
			if (this.playlist == null || this.playlist.Count == 0)
			{
				return;
			}

			PlaylistItem item = this.playlist[0];
			StandInOutcome outcome = NextItem;
			NextItem = StandInOutcome.Play;
			this.CurrentPlaylistItem = item;
			this.opening = item;
			this.SetPlayState(MediaPluginState.Buffering);
			if (outcome != StandInOutcome.BufferForever)
			{
				Deployment.Current.Dispatcher.BeginInvoke(() => this.Open(item, outcome));
			}
		}

		private void Open(PlaylistItem item, StandInOutcome outcome)
		{
			if (this.opening != item)
			{
				return;
			}

			this.opening = null;
			if (outcome == StandInOutcome.Fail || item.MediaSource == null || !item.MediaSource.IsAbsoluteUri)
			{
				this.SetPlayState(MediaPluginState.Stopped);
				if (this.MediaFailed != null)
				{
					this.MediaFailed(this, new CustomEventArgs<Exception>(new InvalidOperationException("The media could not be opened: " + item.MediaSource)));
				}

				return;
			}

			item.Duration = StandInDuration;
			this.PlaybackPosition = item.StartPosition ?? TimeSpan.Zero;
			if (this.MediaOpened != null)
			{
				this.MediaOpened(this, EventArgs.Empty);
			}

			this.SetPlayState(MediaPluginState.Playing);
			this.positionTimer.Start();
		}

		private void OnPositionTick(object sender, EventArgs e)
		{
			TimeSpan duration = this.CurrentPlaylistItem.Duration.Value;
			TimeSpan next = this.PlaybackPosition + this.positionTimer.Interval;
			this.PlaybackPosition = next < duration ? next : duration;
			if (this.TimelineChanged != null)
			{
				this.TimelineChanged(this, EventArgs.Empty);
			}

			if (this.PlaybackPosition == duration)
			{
				this.Stop();
				if (this.MediaEnded != null)
				{
					this.MediaEnded(this, EventArgs.Empty);
				}
			}
		}

		private void SetPlayState(MediaPluginState state)
		{
			if (this.PlayState != state)
			{
				this.PlayState = state;
				if (this.PlayStateChanged != null)
				{
					this.PlayStateChanged(this, new CustomEventArgs<MediaPluginState>(state));
				}
			}
		}

		private void OnGamePadButtonDown(object sender, GamePadButtonEventArgs e)
		{
			if (e.Button == GamePadButton.B && this.Back != null)
			{
				e.Handled = true;
				this.Back(this, EventArgs.Empty);
			}
		}
	}
}
