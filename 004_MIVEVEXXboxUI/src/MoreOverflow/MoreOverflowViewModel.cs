using System.Collections.Generic;
using System.Linq;
using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services.Navigation;

namespace MIVEVEX.Xbox.UI.MoreOverflow
{
  public class MoreOverflowViewModel : CoreViewModel
  {
    private List<CoreViewModel> listData;
    private Services.Messages.MorePageData realData;
    private string pageSubtitle;
    private string pageTitle;

    public override void OnDataSet()
    {
      // Data must hold a MorePageData; any other type makes this cast throw instead of yielding
      // null.
      realData = (Services.Messages.MorePageData)Data;

      PageTitle = realData.MoreOverflowTitle;

      PopulateListData();

      base.OnDataSet();
    }

    private void PopulateListData()
    {
      // Every entry in the list must already be a CoreViewModel, or Cast throws when ToList runs.
      var dataTemp = realData.List.Cast<CoreViewModel>().ToList();
      ListData = dataTemp;
    }

    #region --- Data Properties ---

    public string PageTitle
    {
      get
      {
        return pageTitle;
      }
      set
      {
        pageTitle = value;
        RaisePropertyChanged("PageTitle");
      }
    }

    public string PageSubtitle
    {
      get
      {
        return pageSubtitle;
      }
      set
      {
        pageSubtitle = value;
        RaisePropertyChanged("PageSubtitle");
      }
    }

    public List<CoreViewModel> ListData
    {
      get
      {
        return listData;
      }
      set
      {
        listData = value;
        // An empty list changes no binding, though the subtitle is still refreshed with the count
        // of zero.
        if (listData.Count > 0)
        {
          RaisePropertyChanged("ListData");
        }

        // A null list throws on Count, so callers must always pass a list.
        PageSubtitle = CountHelper.ToFormattedItemString(listData.Count);
      }
    }

    #endregion
  }
}
