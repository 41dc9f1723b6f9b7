/*
 * Defines named sorts over view-model lists. The caller picks a name from SortActionNames and
 * receives the sorted list through the callback.
 */
using System;
using System.Collections.Generic;
using MMPPF.Core;

namespace MIVEVEX.Xbox.UI.MoreOverflow.ViewModelListFilterAndSortActions
{
    public interface ISortActions
    {
        List<string> SortActionNames { get; }
        void SortAction(string sortActionName, IList<CoreViewModel> models, Action<IList<CoreViewModel>> callback);
    }
}
