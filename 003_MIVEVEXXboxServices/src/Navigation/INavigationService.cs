/*
 * Extracts the data passed along with a navigation from its navigation context.
 */
using System.Windows.Navigation;
using MIVEVEX.Xbox.Common.Exceptions;

namespace MIVEVEX.Xbox.Services.Navigation
{
    public interface INavigationService
    {
        object GetPostNavigationData(NavigationContext navigationContext);
    }
}
