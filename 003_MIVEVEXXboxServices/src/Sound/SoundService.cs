/*
 * Plays the default Xbox "button back" sound and sets which click sound UI elements use. The
 * SoundEffect is loaded lazily from the application resource stream on the first play, not in
 * StartService, and StopService disposes it. The overload that takes a callback lets a caller such
 * as shutdown run an action after the sound.
 */
using System;
using System.Windows;
using System.Windows.Resources;

using Microsoft.Xbox.Media;
using Microsoft.Xna.Framework.Audio;

using MIVEVEX.Xbox.Common.Helpers;

namespace MIVEVEX.Xbox.Services.Sound
{
    public class SoundService : IAppService, ISoundService
    {
        private readonly Uri buttonBackUri = Microsoft.Xbox.Media.Sounds.DefaultButtonBackUri;
        private SoundEffect buttonBackSound;

        public void StartService()
        {
            
        }

        public void StopService()
        {
            if (buttonBackSound != null)
            {
                buttonBackSound.Dispose();
            }
        }

        public void SetBackSound(UIElement element)
        {
            if (element != null)
            {
                // Sets the element's click sound to the default back-button sound.
                Microsoft.Xbox.Media.Sounds.SetButtonClickUri(element, buttonBackUri);
            }
        }

        public void SetExitButtonSound(UIElement element)
        {
            if(element != null)
            {
                // A null URI is set as the click sound for an exit button.
                Sounds.SetButtonClickUri(element, null);
            }
        }

        public void PlayNavigateBackSound()
        {
            Initialize();

            if (buttonBackSound != null) 
            {
                buttonBackSound.Play();
            }
        }

        public void PlayNavigateBackSound(Action callback)
        {
            Initialize();

            if (buttonBackSound != null)
            {
                buttonBackSound.Play();
                if (callback != null)
                {
                    // The callback is handed to DispatcherTimerHelper.On with the sound's duration
                    // instead of being run at once.
                    DispatcherTimerHelper.On( buttonBackSound.Duration, callback );
                }
            }
            else
            {
                // Without a loaded sound the callback still runs, immediately, so callers never
                // wait on a missing sound.
                if (callback != null)
                {
                    callback();
                }
            }
        }

        private void Initialize()
        {
            // Loads only once; later calls reuse the existing effect.
            if (buttonBackSound == null)
            {
                var streamResourceInfo = default(StreamResourceInfo);
                try
                {
                    streamResourceInfo = Application.GetResourceStream(buttonBackUri);
                    buttonBackSound = SoundEffect.FromStream(streamResourceInfo.Stream);
                }
                finally
                {
                    // The resource stream is disposed whether or not FromStream succeeds; if
                    // loading throws, the field stays null and the exception propagates.
                    if (streamResourceInfo != null && streamResourceInfo.Stream != null)
                    {
                        streamResourceInfo.Stream.Dispose();
                    }
                }
            }
        }
    }    
}
