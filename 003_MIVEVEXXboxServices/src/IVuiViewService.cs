/*
 * Adds a view's named voice commands in bulk, removes them all, or adds and removes individual bar
 * entries by index.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace MIVEVEX.Xbox.Services
{
    public interface IVuiViewService
    {
        void AddAllCustomVuiCommands(List<KeyValuePair<string, ICommand>> viewCommands);
        void RemoveAllCustomVuiCommands();
        void RemoveCustomVuiBarCommandAt(int index);
        void AddCustomVuiBarCommandAt(int index, bool isPrimary);
    }
}
