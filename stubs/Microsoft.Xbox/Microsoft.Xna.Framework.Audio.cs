// Stand-in for the XNA framework's Microsoft.Xna.Framework.Audio.SoundEffect: reads a PCM WAV
// stream and works out its duration; playing makes no sound. Host/test record:
// SoundEffect.PlayCount (plays since start).
namespace Microsoft.Xna.Framework.Audio
{
	using System;
	using System.IO;
	using System.Text;
	using System.Threading;

	public class SoundEffect : IDisposable
	{
		private static int playCount;

		private SoundEffect(TimeSpan duration)
		{
			this.Duration = duration;
		}

		public static int PlayCount
		{
			get { return playCount; }
		}

		public TimeSpan Duration { get; private set; }

		public static SoundEffect FromStream(Stream stream)
		{
			var reader = new BinaryReader(stream);
			if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
			{
				throw new ArgumentException("The stream is not a RIFF WAVE stream.");
			}

			reader.ReadBytes(8);
			int byteRate = 0;
			while (true)
			{
				string chunk = Encoding.ASCII.GetString(reader.ReadBytes(4));
				int length = reader.ReadInt32();
				if (chunk == "data")
				{
					return new SoundEffect(TimeSpan.FromSeconds((double)length / byteRate));
				}

				byte[] body = reader.ReadBytes(length);
				if (chunk == "fmt ")
				{
					byteRate = BitConverter.ToInt32(body, 8);
				}
			}
		}

		public bool Play()
		{
			Interlocked.Increment(ref playCount);
			return true;
		}

		public void Dispose()
		{
		}
	}
}
