/*
 * Shows the list carried by a MorePageData item as an overflow page, with a title, an item-count
 * subtitle, and commands to pick a filter and a sort order. The page data is cast when it is set,
 * and the list is then passed through the filter and sort helper, whose result replaces the bound
 * list. Names chosen on the option selector page are kept in fields and used the next time the
 * list is populated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MIVEVEX.Xbox.Common;
using MIVEVEX.Xbox.Common.Helpers;
using MIVEVEX.Xbox.Models;
using MIVEVEX.Xbox.Services.Messages;
using MIVEVEX.Xbox.Services.Navigation;
using MIVEVEX.Xbox.UI.OptionSelector;

namespace MIVEVEX.Xbox.UI.MoreOverflow
{
  public class MoreOverflowViewModel : CoreViewModel
  {
    private List<CoreViewModel> listData;
    private Services.Messages.MorePageData morePageData;
    private string pageSubtitle;
    private string pageTitle;
    private string filterActionName;
    private string sortActionName;

    public override void OnDataSet()
    {
      // A direct cast, so page data of any other type throws here before the title or list is set.
      morePageData = (Services.Messages.MorePageData)Data;

      PageTitle = morePageData.MoreOverflowTitle;

      PopulateListData();

      base.OnDataSet();
    }

    private void PopulateListData()
    {
      // The unfiltered list is shown first; the helper's callback may then replace it with the
      // filtered and sorted one.
      var viewModels = morePageData.List.Cast<CoreViewModel>().ToList();
      ListData = viewModels;

      // A list the actions handle is shown through the chosen filter and sort, at first the first
      // of each; any other list stays as it came.
      ViewModelListFilterAndSortHelper.FilterAndSortContent(
        filterActionName ?? ViewModelListFilterAndSortHelper.FilterActionNamesForList(viewModels).FirstOrDefault(),
        sortActionName ?? ViewModelListFilterAndSortHelper.SortActionNamesForList(viewModels).FirstOrDefault(),
        viewModels,
        result => ListData = result);
    }

    /// <summary>
    /// Offers the list's filters on the option page; the one chosen applies when this page shows
    /// again.
    /// </summary>
    public ICommand FilterCommand
    {
      get
      {
        return OptionsCommand(ViewModelListFilterAndSortHelper.FilterActionNamesForList, name => filterActionName = name);
      }
    }

    /// <summary>
    /// Offers the list's sort orders on the option page, like FilterCommand.
    /// </summary>
    public ICommand SortCommand
    {
      get
      {
        return OptionsCommand(ViewModelListFilterAndSortHelper.SortActionNamesForList, name => sortActionName = name);
      }
    }

    private ICommand OptionsCommand(Func<List<CoreViewModel>, List<string>> optionsForList, Action<string> choose)
    {
      // Options are computed when the command runs, from the whole original list rather than the
      // filtered ListData, so every filter stays on offer after one has been applied.
      return new RelayCommand(() => MessengerInstance.Send(new NavigateToMessage(Pages.OptionSelectorPage, new OptionSelectorData
      {
        Title = PageTitle,
        Options = optionsForList(morePageData.List.Cast<CoreViewModel>().ToList()),
        NotificationCallback = choose
      })), true);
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
        // Change is announced only for a non-empty list, while the subtitle is recomputed on every
        // assignment; the value must not be null, since its Count is read.
        if (listData.Count > 0)
        {
          RaisePropertyChanged("ListData");
        }

        PageSubtitle = CountHelper.ToFormattedItemString(listData.Count);
      }
    }

    #endregion
  }
}
