/*
 * Settings view code-behind: when the calibration button loses focus while a Kinect is connected,
 * focus goes to the nearest enclosing pivot item.
 */
using System.Windows;
using System.Windows.Controls;
using MIVEVEX.Xbox.Services.Events.Common;
using Microsoft.Xbox.Controls;

namespace MIVEVEX.Xbox.UI.VodSettings
{
    public partial class VodSettingsView : CoreView
    {
        public VodSettingsView()
        {
            this.InitializeComponent();
            this.startNuiCalibration.LostFocus += this.StartNuiCalibrationOnLostFocus;
        }

        private void StartNuiCalibrationOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            // HACK: make the kinect sensor regain control as the lostfocus event prevents it from happening naturally.
            if (Microsoft.Xbox.Input.Kinect.DeviceStatus == Microsoft.Xbox.Input.KinectDeviceStatus.ConnectedGpl)
            {
                // Walks up the Parent chain from this view until a PivotItem is found; if there is
                // none, the loop ends at null and nothing gets focus.
                FrameworkElement target = this.Parent as FrameworkElement;
                while (!(target is PivotItem) && target != null)
                {
                    target = target.Parent as FrameworkElement;
                }

                if (target != null)
                {
                    (target as Control).Focus();
                }
            }
        }
    }
}
