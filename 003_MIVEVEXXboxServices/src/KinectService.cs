/*
 * Reports whether the Kinect sensor is connected and, between StartService and StopService, relays
 * each device status change as a KinectDeviceStatusChangedMessage on the default messenger.
 */
using MIVEVEX.Xbox.Services.Messages;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Input;
namespace MIVEVEX.Xbox.Services
{
    public class KinectService : IKinectService, IAppService
    {

        #region IKinectService Members

        public bool IsKinectReady
        {
            get
            {
                return Kinect.DeviceStatus == KinectDeviceStatus.Connected;
            }
        }

        #endregion

        #region IAppService Members
        public void StartService()
        {
            Kinect.DeviceStatusChanged += KinectDeviceStatusChanged;
        }

        static void KinectDeviceStatusChanged(object sender, KinectDeviceStatusChangedEventArgs e)
        {
            // The message carries no status, so a listener has to query the device status itself,
            // for example through IsKinectReady.
            Messenger.Default.Send<KinectDeviceStatusChangedMessage>(new KinectDeviceStatusChangedMessage());
        }



        public void StopService()
        {
            Kinect.DeviceStatusChanged -= KinectDeviceStatusChanged;
        }
        #endregion
    }
}
