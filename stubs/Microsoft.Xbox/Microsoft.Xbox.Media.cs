// Stand-in for the Xbox 360 SDK's Microsoft.Xbox.Media: the system sounds and the background music
// player. The default back sound resolves (through Application.GetResourceStream) to a short
// silent WAV. Host/test records: Sounds.GetButtonClickUri(element) (the click sound set);
// MusicPlayer.IsPaused.
namespace Microsoft.Xbox.Media
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Runtime.CompilerServices;
	using System.Windows;

	public static class Sounds
	{
		private static readonly Uri defaultButtonBackUri = new Uri("/Microsoft.Xbox;component/Sounds/ButtonBack.wav", UriKind.Relative);

		private static readonly ConditionalWeakTable<UIElement, object> buttonClickUris = new ConditionalWeakTable<UIElement, object>();

		public static Uri DefaultButtonBackUri
		{
			get { return defaultButtonBackUri; }
		}

		public static void SetButtonClickUri(UIElement element, Uri uri)
		{
			buttonClickUris.AddOrUpdate(element, uri);
		}

		public static Uri GetButtonClickUri(UIElement element)
		{
			object uri;
			return buttonClickUris.TryGetValue(element, out uri) ? (Uri)uri : null;
		}

		internal static byte[] CreateSilentWave(int milliseconds)
		{
			const int SampleRate = 8000;
			int dataLength = SampleRate * milliseconds / 1000;
			var stream = new MemoryStream();
			var writer = new BinaryWriter(stream);
			writer.Write("RIFF".ToCharArray());
			writer.Write(36 + dataLength);
			writer.Write("WAVEfmt ".ToCharArray());
			writer.Write(16);
			writer.Write((short)1);
			writer.Write((short)1);
			writer.Write(SampleRate);
			writer.Write(SampleRate);
			writer.Write((short)1);
			writer.Write((short)8);
			writer.Write("data".ToCharArray());
			writer.Write(dataLength);
			for (int i = 0; i < dataLength; i++)
			{
				writer.Write((byte)128);
			}

			writer.Flush();
			return stream.ToArray();
		}
	}

	public static class MusicPlayer
	{
		public static bool IsPaused { get; private set; }

		public static void Pause()
		{
			IsPaused = true;
		}

		public static void Resume()
		{
			IsPaused = false;
		}
	}
}
