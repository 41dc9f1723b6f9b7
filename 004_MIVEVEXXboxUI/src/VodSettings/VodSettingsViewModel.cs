/*
 * Settings view model that starts the Kinect tuner and opens playback settings. OnDataSet
 * subscribes to navigation and Kinect status messages and sets the tuner button's visual state
 * from KinectService.IsKinectReady. Status changes then refresh that state until a
 * NavigatingMessage unsubscribes both. Starting the tuner shows the controller-required guide for
 * the engaged user and, on completion, queues troubleshooting for when the guide is hidden.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Messages;
using static Microsoft.Xbox.Input.Kinect;
using Ninject;

namespace MIVEVEX.Xbox.UI.VodSettings
{
	public class VodSettingsViewModel : CoreViewModel
	{
		#region Injected properties

		[Inject]
		public IKinectService KinectService { get; set; }


		#endregion

		#region Commands

		private const string TunerButtonDisabledStateName = "TunerButtonDisabled";
		private const string TunerButtonEnabledStateName = "TunerButtonEnabled";

		public ICommand StartNuiTuner
		{
			get
			{
				return new RelayCommand(() =>
					{
						int trackingId = EngagedUserInformation.TrackingId;

						// The handler goes on a static event and removes itself when called, so it
						// must be attached before the async call starts.
						Microsoft.Xna.Framework.GamerServices.NuiGuide.ShowControllerRequiredCompleted += new EventHandler<Microsoft.Xna.Framework.GamerServices.NuiControllerRequiredCompletedEventArgs>(NuiGuideShowControllerRequiredCompleted);
						Microsoft.Xna.Framework.GamerServices.NuiGuide.ShowControllerRequiredAsync(trackingId, null);
					}, CanExecuteStartNuiTuner);
			}
		}

		public override void OnDataSet()
		{
			// Unregistering first keeps a repeated OnDataSet from registering the same handlers
			// twice.
			MessengerInstance.Unregister<NavigatingMessage>(this, OnNavigating);
			MessengerInstance.Register<NavigatingMessage>(this, OnNavigating);

			MessengerInstance.Unregister<KinectDeviceStatusChangedMessage>(this, KinectStatusChanged);
			MessengerInstance.Register<KinectDeviceStatusChangedMessage>(this, KinectStatusChanged);

			UpdateKinectTunerButtonState();

			base.OnDataSet();
		}

		private void KinectStatusChanged(KinectDeviceStatusChangedMessage kinectDeviceStatusChangedMessage)
		{
			UpdateKinectTunerButtonState();
		}

		private void OnNavigating(NavigatingMessage message)
		{
			// Drops every registration of these two message types for this instance; after that,
			// the button state is refreshed again only when Data is set.
			MessengerInstance.Unregister<NavigatingMessage>(this);
			MessengerInstance.Unregister<KinectDeviceStatusChangedMessage>(this);
		}

 		private void NuiGuideShowControllerRequiredCompleted(object sender, Microsoft.Xna.Framework.GamerServices.NuiControllerRequiredCompletedEventArgs e)
		{
			BeginInvoke(() => NuiGuideHelper.BeginInvokeWhenGuideNotVisible(new Action(NuiGuideHelper.ShowTroubleshooting)));

			Microsoft.Xna.Framework.GamerServices.NuiGuide.ShowControllerRequiredCompleted -= new EventHandler<Microsoft.Xna.Framework.GamerServices.NuiControllerRequiredCompletedEventArgs>(NuiGuideShowControllerRequiredCompleted);
		}

		public ICommand DisplayPlaybackSettingsCommand
		{
			get
			{
				return new RelayCommand(() => MessengerInstance.Send(new NavigateToMessage(Pages.PlaybackSettingsPage)));
			}
		}

		/// <summary>
		/// The same check gates the command and picks the visual state, so both agree as of the
		/// last refresh.
		/// </summary>
		private bool CanExecuteStartNuiTuner()
		{
			return KinectService.IsKinectReady;
		}

		private void UpdateKinectTunerButtonState()
		{
			this.CurrentVisualStateName = !CanExecuteStartNuiTuner() ? TunerButtonDisabledStateName : TunerButtonEnabledStateName;
		}
		#endregion
	}
}
