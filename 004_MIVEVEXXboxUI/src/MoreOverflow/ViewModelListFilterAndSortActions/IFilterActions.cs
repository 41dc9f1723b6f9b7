/*
 * Defines named filters over view-model lists. The caller picks a name from FilterActionNames and
 * receives the filtered list through the callback.
 */
using System;
using System.Collections.Generic;
using MMPPF.Core;

namespace MIVEVEX.Xbox.UI.MoreOverflow.ViewModelListFilterAndSortActions
{
    public interface IFilterActions
    {
        List<string> FilterActionNames { get; }
        void FilterAction(string filterActionName, IList<CoreViewModel> models, Action<IList<CoreViewModel>> callback);
    }
}
