using System.Collections.Generic;
using System.Windows;

using GalaSoft.MvvmLight.Messaging;

using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Input;

using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Common.InversionOfControl;
using MIVEVEX.Xbox.Services;
using MIVEVEX.Xbox.Services.Messages;

namespace MIVEVEX.Xbox.UI
{
    /// <summary>
    /// The start: joins the parts, starts the services and shows the first page.
    /// </summary>
    public partial class App : Application
    {
        private const int InvalidPlayerIndex = 254;

        public App()
        {
            this.Startup += this.Application_Startup;
            this.Exit += this.Application_Exit;
            this.InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Init parameters named after a Settings member (the service addresses) replace its value.
            foreach (var parameter in e.InitParams)
            {
                var property = typeof(Settings).GetProperty(parameter.Key);
                if (property != null && property.PropertyType == typeof(string))
                {
                    property.SetValue(null, parameter.Value);
                }
            }

            IoC.Initialize(new AppModule());
            foreach (var service in IoC.GetAll<IAppService>())
            {
                service.StartService();
            }

            var frame = new XboxApplicationFrame();
            this.RootVisual = frame;
            // The services hook the frame's own Loaded when this arrives, so it is sent before the frame loads.
            Messenger.Default.Send(new XboxApplicationFrameLoadedMessage());
            Messenger.Default.Send(new ApplicationStartupMessage
            {
                InitializationParameters = e.InitParams,
                EngagedUserIndex = Kinect.EngagedUserInformation != null ? Kinect.EngagedUserInformation.PlayerIndex : InvalidPlayerIndex
            });
            // The first page is shown at once; the pages the services choose follow it.
            frame.Navigate(Pages.AuthenticationPage);
        }

        private void Application_Exit(object sender, System.EventArgs e)
        {
            foreach (var service in IoC.GetAll<IAppService>())
            {
                service.StopService();
            }
        }
    }
}
