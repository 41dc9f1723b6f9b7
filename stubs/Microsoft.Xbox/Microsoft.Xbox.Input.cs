// Stand-in for the Xbox 360 SDK's Microsoft.Xbox.Input: the Kinect sensor state. Default is a
// controller-only console: no sensor connected, modality Gamepad, no
// engaged user. Host/test controls (events are raised on the UI thread):
//   Kinect.SetDeviceStatus(status) raises DeviceStatusChanged;
//   Kinect.SetInputModality(modality, engagedUser) sets CurrentInputModality/EngagedUserInformation.
namespace Microsoft.Xbox.Input
{
	using System;
	using System.Windows;
	using System.Windows.Input;

	public enum InputModality
	{
		Gamepad,
		Kinect,
		Spatial
	}

	public enum KinectDeviceStatus
	{
		NotConnected,
		Connected,
		ConnectedGpl
	}

	public class KinectDeviceStatusChangedEventArgs : EventArgs
	{
	}

	public class KinectUserIdentificationUpdateEventArgs : EventArgs
	{
		internal KinectUserIdentificationUpdateEventArgs(UserInformation userInformation)
		{
			this.UserInformation = userInformation;
		}

		public UserInformation UserInformation { get; private set; }
	}

	public static class Kinect
	{
		public static KinectDeviceStatus DeviceStatus { get; private set; }

		public static InputModality CurrentInputModality { get; private set; }

		public static UserInformation EngagedUserInformation { get; private set; }

		public static event EventHandler<KinectDeviceStatusChangedEventArgs> DeviceStatusChanged;

		public static event EventHandler<KinectUserIdentificationUpdateEventArgs> UserIdentificationUpdate;

		public static void SetDeviceStatus(KinectDeviceStatus status)
		{
			DeviceStatus = status;
			Deployment.Current.Dispatcher.BeginInvoke(() =>
			{
				if (DeviceStatusChanged != null)
				{
					DeviceStatusChanged(null, new KinectDeviceStatusChangedEventArgs());
				}
			});
		}

		public static void SetInputModality(InputModality modality, UserInformation engagedUser)
		{
			CurrentInputModality = modality;
			EngagedUserInformation = engagedUser;
		}
	}
}
