/*
 * Sets the localized A-button legend text for a UI element.
 */
using System.Windows;

namespace MIVEVEX.Xbox.Services.Legend
{
    public interface ILegendService
    {
        void SetAButtonTextLocalizationKey(FrameworkElement frameworkElement, string legendTextLocalizationKey);
    }
}
