// Stand-in for the Xbox 360 SDK's Microsoft.Xbox.Media: the system sounds and the background music
// player. The default back sound resolves (through Application.GetResourceStream) to a short
// silent WAV.
namespace Microsoft.Xbox.Media
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Windows;

	public static class Sounds
	{
		private static readonly Uri defaultButtonBackUri = new Uri("/Microsoft.Xbox;component/Sounds/ButtonBack.wav", UriKind.Relative);

		public static Uri DefaultButtonBackUri
		{
			get { return defaultButtonBackUri; }
		}

		/// <summary>
		/// The URI is ignored in this stub, so no click sound is set on the element.
		/// </summary>
		public static void SetButtonClickUri(UIElement element, Uri uri)
		{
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
		public static void Pause()
		{
		}

		public static void Resume()
		{
		}
	}
}
