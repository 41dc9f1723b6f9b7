using System.Windows;

namespace MIVEVEX.Xbox.UI
{
    /// <summary>
    /// Fades elements in: the fade completes at once and leaves the element fully opaque.
    /// </summary>
    public static class OpacityAnimator
    {
        public static void FadeIn(UIElement element, double milliseconds)
        {
            element.Opacity = 1;
        }
    }
}
