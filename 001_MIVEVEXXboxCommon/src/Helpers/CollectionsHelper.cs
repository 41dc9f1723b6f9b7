/*
 * Copies a List into a new ObservableCollection one item at a time, keeping order; the source list
 * is left unchanged and is not observed afterwards.
 */
namespace MIVEVEX.Xbox.Common.Helpers
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public static class CollectionsHelper
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this List<T> list)
        {
            ObservableCollection<T> returnValue = new ObservableCollection<T>();

            foreach (T item in list)
            {
                returnValue.Add(item);
            }

            return returnValue;
        }
    }
}
