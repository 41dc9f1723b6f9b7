/*
 * Starts playback of a program by sending, on the default messenger, a message to navigate to the
 * player page that carries the program model.
 */
using GalaSoft.MvvmLight.Messaging;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.SignedInGamers;
using Ninject;

namespace MIVEVEX.Xbox.UI.Player
{
    public class ProgramPlaybackInvoker : IProgramPlaybackInvoker
    {
        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        public void PlayProgram(ProgramModel programModel)
        {
            PlayOwnedProgram(programModel);
        }

        /// <summary>
        /// Static, so it sends through Messenger.Default, not through any injected instance.
        /// </summary>
        private static void PlayOwnedProgram(ProgramModel programModel)
        {
            var message = new NavigateToMessage(Pages.PlayerPage, programModel);
            Messenger.Default.Send(message);
        }
    }
}
