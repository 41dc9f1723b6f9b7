/*
 * Attaches back and exit sounds to UI elements and plays the back-navigation sound, optionally
 * with a callback.
 */
namespace MIVEVEX.Xbox.Services.Sound
{
    public interface ISoundService
    {
        void SetBackSound(System.Windows.UIElement element);

        void SetExitButtonSound(System.Windows.UIElement element);
        void PlayNavigateBackSound();

        void PlayNavigateBackSound(System.Action callback);
    }
}
