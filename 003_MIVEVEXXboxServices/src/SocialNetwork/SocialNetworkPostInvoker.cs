using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Kinect = Microsoft.Xbox.Input.Kinect;
using KinectUserIdentificationUpdateEventArgs = Microsoft.Xbox.Input.KinectUserIdentificationUpdateEventArgs;

using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Common.InversionOfControl;
using MIVEVEX.Xbox.Common.Network;
using MIVEVEX.Xbox.Common.Resources;
using MIVEVEX.Xbox.Common.Deeplinks;

using MIVEVEX.Xbox.Models;

using MIVEVEX.Xbox.Services.SignedInGamers;

using Microsoft.Xna.Framework.GamerServices;

namespace MIVEVEX.Xbox.Services.SocialNetwork
{
    /// <summary>
    /// Central hub that provides the common ability to create a SocialNetworkPost and submit it to 
    /// the appropriate social network from anywhere in the application.
    /// </summary>
    public class SocialNetworkPostInvoker : IAppService, ISocialNetworkPostInvoker
    {

        private const int PreviewImageWidth = 64;

        private const int PreviewImageHeight = 64;

        /// <summary>
        /// Player index value that means the sharing input could not be tied to a controller port.
        /// </summary>
        private const int UnknownPlayerIndex = 254;

        #region Injected

        /// <summary>
        /// Gets or sets the SignedInGamersProvider.
        /// </summary>
        [Ninject.Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        /// <summary>
        /// Gets or sets the SocialLinkProvider.
        /// </summary>
        [Ninject.Inject]
        public ISocialLinkProvider SocialLinkProvider { get; set; }

        /// <summary>
        /// Gets or sets the NetworkWebRequestMaker
        /// </summary>
        [Ninject.Inject]
        public INetworkWebRequestMaker NetworkWebRequestMaker { get; set; }

        #endregion

        // Copy UserInformation remembering the current input modality.
        // This is based on the assumption that a sharing action is always invoked directly after 
        // selecing a command, otherwise the user information of the applcation owner will be used.
        private UserInformation SocialUserInformation { get; set; }
        /// <summary>
        /// Recorded from the event args of the share command; touch input falls back to the
        /// application owner when posting.
        /// </summary>
        private InputModality CurrentInputModality { get; set; }

        /// <summary>
        /// Posts a facebook community content link post.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="eventArgs">Any type of object that derives from EventArgs.</param>
        public void PostToFacebook(MediaContentModel model, EventArgs eventArgs)
        {
            // Must run before the null check below, because it decides which user the post is made
            // for, or throws.
            this.SetUserInformationFromEventArgs(eventArgs);
            if (model != null && this.SocialUserInformation != null)
            {
                Uri linkUri = model.Link;
                // The name is preferred as the title; the title is used when the name is null or
                // empty.
                string title = string.IsNullOrEmpty(model.Name) ? model.Title : model.Name;
                string pictureCaption = model.Title;

                EpisodeModel episodeModel = model as EpisodeModel;
                if (episodeModel != null)
                {
                    // For an episode the series name replaces the title as the picture caption.
                    pictureCaption = episodeModel.SeriesName;
                }

                // Trim passes a null title, caption or description on as null.
                this.GetLinkAndPost(linkUri, Trim(title), Trim(pictureCaption), Trim(model.Description), model.Thumbnail, this.PostToFacebook);
            }
        }

        /// <summary>
        /// Cuts text to at most maxLength characters; a 300 character description keeps its first
        /// 255. Null stays null.
        /// </summary>
        private static string Trim(string s, int maxLength = 255)
        {
            if (s == null || s.Length <= maxLength)
            {
                return s;
            }

            return s.Substring(0, maxLength);
        }

        /// <summary>
        /// Creates a social network post after retrieving the scaled image byte
        /// data and passes it to the supplied delegate.
        /// </summary>
        /// <param name="linkUri">The link URI.</param>
        /// <param name="title">The title.</param>
        /// <param name="pictureCaption">The picture caption.</param>
        /// <param name="pictureDescription">The picture description.</param>
        /// <param name="thumbnailUri">The thumbnail URI.</param>
        /// <param name="onLinkPostCreated">Thedelegate to invoke when the post is created.</param>
        private void GetLinkAndPost(Uri linkUri, string title, string pictureCaption, string pictureDescription, Uri thumbnailUri, Action<SocialNetworkLinkPost> onLinkPostCreated)
        {
            SocialNetworkLinkPost linkPost = new SocialNetworkLinkPost
            {
                PictureCaption = pictureCaption,
                PictureDescription = pictureDescription,
                Title = title,
                TitleUri = linkUri,
                PictureUri = thumbnailUri
            };

            // The post is sent only after the thumbnail opens, so a thumbnail that never loads
            // means nothing is posted.
            this.CreateWriteableBitmap(
                thumbnailUri,
                PreviewImageWidth,
                PreviewImageHeight,
                (writeableBitmap) =>
                {
                    linkPost.SetPreviewImageData(writeableBitmap.PixelWidth, writeableBitmap.PixelHeight, writeableBitmap.Pixels);

                    // Posting is handed to the dispatcher so it runs on the UI thread after the
                    // image is captured.
                    DispatcherHelper.BeginInvoke(() => onLinkPostCreated(linkPost));
                });
        }

        /// <summary>
        /// Determines the current user information from an EventArgs object if possible.
        /// </summary>
        private void SetUserInformationFromEventArgs(EventArgs eventArgs)
        {
            InputModalityRoutedEventArgs commandArgs = eventArgs as InputModalityRoutedEventArgs;

            if (commandArgs != null)
            {
                this.CurrentInputModality = commandArgs.InputModality;
                this.SocialUserInformation = commandArgs.UserInformation;
            }
            else
            {
                // Args that carry no user information are accepted only while a previous user is
                // still remembered, either from an earlier command or from a sensor identification
                // update.
                if (this.SocialUserInformation == null)
                {
                    throw new InvalidOperationException("Unexpected event arguments type.");
                }
            }
        }

        /// <summary>
        /// Posts to Facebook.
        /// </summary>
        /// <param name="linkPost">The linkPost to post.</param>
        private void PostToFacebook(SocialNetworkLinkPost linkPost)
        {
            ISignedInGamer signedInGamer = this.SignedInGamersProvider.ApplicationOwnerUser;

            // If the command was issued outside a speech command or gamepad button press action,
            // the application owner signed-in gamer is used.
            if (this.CurrentInputModality != InputModality.Touch)
            {
                // If a player port is provided, the signed-in gamer is retrieved by player port.
                // Otherwise the user will be prompted with the sign-in UI.
                if (this.SocialUserInformation.PlayerIndex != UnknownPlayerIndex
                    && this.SocialUserInformation.PlayerIndex < this.SignedInGamersProvider.SignedInGamers.Count)
                {
                    signedInGamer = this.SignedInGamersProvider.SignedInGamers[this.SocialUserInformation.PlayerIndex];
                }
                else
                {
                    this.SignedInGamersProvider.ShowSignIn();
                    return;
                }
            }

            // Determine if the post can be made with the signed-in user's privileges.
            if (!signedInGamer.AllowSocialNetworkAccess)
            {
                this.ShowInsuffientPrivilegesMessageBox();
                return;
            }

            // With spatial input the engaged tracking id is passed along with the gamer.
            if (Kinect.CurrentInputModality == Microsoft.Xbox.Input.InputModality.Spatial)
            {
                linkPost.PostAsync(signedInGamer.RealSubject, Kinect.EngagedUserInformation.TrackingId);
            }
            else
            {
                linkPost.PostAsync(signedInGamer.RealSubject);
            }
        }

        /// <summary>
        /// Shows a mesagebox that indicates that the required privileges are missing 
        /// to make the social network post.
        /// </summary>
        private void ShowInsuffientPrivilegesMessageBox()
        {
            MessageBoxHelper messageBoxHelper = new MessageBoxHelper();

            messageBoxHelper.Title = Localization.GetByLocalizationKey("SocialPrivilegesDisabledTitle");
            messageBoxHelper.Text = Localization.GetByLocalizationKey("SocialPrivilegesDisabledMessage");
            messageBoxHelper.ButtonStrings.Add(Localization.GetByLocalizationKey("DefaultMessageBoxConfirmation"));

            messageBoxHelper.Show(this.SocialUserInformation.PlayerIndex);
        }

        /// <summary>
        /// Determine if the required privileges are missing to make a social network post.
        /// </summary>
        /// <returns>True if the required privileges are present.</returns>
        public bool AllowSocialNetworkAccess()
        {
            return this.SignedInGamersProvider.SignedInGamersHaveSocialNetworkAccess();
        }

        /// <summary>
        /// Downloads an image from the supplied Uri and creates a WriteableBitmap
        /// from it using the supplied width and height.
        /// </summary>
        /// <param name="uri">The Uri of the image to download</param>
        /// <param name="width">The desired WriteableBitmap width</param>
        /// <param name="height">The WriteableBitmap height</param>
        /// <param name="callback">The delegate to call when the WriteableBitmap is created</param>
        private void CreateWriteableBitmap(Uri uri, int width, int height, Action<WriteableBitmap> callback)
        {
            // CreateOptions.None makes the image load as soon as UriSource is set instead of
            // waiting for it to be shown.
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.CreateOptions = BitmapCreateOptions.None;
            bitmapImage.ImageOpened += (o, args) =>
                {
                    // An off-screen grid of the target size is laid out so the image fills exactly
                    // 64 by 64 pixels before it is rendered.
                    Grid tempRoot = new Grid() { Width = width, Height = height, VerticalAlignment = System.Windows.VerticalAlignment.Bottom };
                    Image image = new Image() 
                    { 
                        Source = bitmapImage, 
                        Stretch = Stretch.UniformToFill, 
                        Width = width, 
                        Height = height, 
                        HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch, 
                        VerticalAlignment = System.Windows.VerticalAlignment.Stretch 
                    };

                    tempRoot.Children.Add(image);
                    tempRoot.InvalidateMeasure();
                    tempRoot.InvalidateArrange();
                    tempRoot.UpdateLayout();

                    // The bitmap is rendered from the laid-out grid, so the layout update above
                    // must come first.
                    var writeableBitmap = new WriteableBitmap(tempRoot, null);
                    callback(writeableBitmap);
                };

            // The source is set last so the ImageOpened handler is already attached when loading
            // starts.
            bitmapImage.UriSource = uri;
        }

        public void StartService()
        {
            // Sensor identification updates replace the remembered user, which later sharing falls
            // back to.
            Kinect.UserIdentificationUpdate += new EventHandler<KinectUserIdentificationUpdateEventArgs>(this.KinectUserIdentificationUpdate);
        }

        private void KinectUserIdentificationUpdate(object sender, KinectUserIdentificationUpdateEventArgs e)
        {
            this.SocialUserInformation = e.UserInformation;
        }

        public void StopService()
        {
            // A new delegate over the same instance method still removes the handler added at
            // start.
            Kinect.UserIdentificationUpdate -= new EventHandler<KinectUserIdentificationUpdateEventArgs>(this.KinectUserIdentificationUpdate);
        }
    }
}
