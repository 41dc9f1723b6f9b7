// Stand-in for the Xbox 360 flavour of Microsoft.Xna.Framework.Storage: the storage device is a
// folder on this machine, one subfolder per container. Host/test control: StorageDevice.RootFolder
// (default: <temp>/MIVEVEX.Xbox.Storage).
namespace Microsoft.Xna.Framework.Storage
{
	using System;
	using System.IO;
	using System.Threading.Tasks;

	public class StorageDevice
	{
		static StorageDevice()
		{
			RootFolder = Path.Combine(Path.GetTempPath(), "MIVEVEX.Xbox.Storage");
		}

		public static string RootFolder { get; set; }

		public IAsyncResult BeginOpenContainer(string containerName, string fileName, AsyncCallback callback, object state)
		{
			string folder = Path.Combine(RootFolder, containerName);
			Task<StorageContainer> task = Task.Factory.StartNew(s => new StorageContainer(Directory.CreateDirectory(folder).FullName), state);
			if (callback != null)
			{
				// Like the console's device, the open completes after the work already queued on the UI thread.
				task.ContinueWith(t => System.Windows.Deployment.Current.Dispatcher.BeginInvoke(() => callback(t)));
			}

			return task;
		}

		public StorageContainer EndOpenContainer(IAsyncResult result)
		{
			return ((Task<StorageContainer>)result).Result;
		}
	}

	public class StorageContainer : IDisposable
	{
		private readonly string folder;

		internal StorageContainer(string folder)
		{
			this.folder = folder;
		}

		public Stream OpenFile(string file, FileMode fileMode)
		{
			return File.Open(Path.Combine(this.folder, file), fileMode);
		}

		public bool FileExists(string file)
		{
			return File.Exists(Path.Combine(this.folder, file));
		}

		public void Dispose()
		{
		}
	}
}
