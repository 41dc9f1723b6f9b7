/*
 * Updates an existing list in place from a newer list while keeping matched instances. Items match
 * when they have the same runtime type and either share a MergeIdentifier (both IMergeable) or are
 * the same reference. A matched old item has its public read/write properties copied from the new
 * item by reflection. Properties holding lists are merged recursively instead of replaced.
 * Unmatched new items are inserted or appended, and by default old items left unmatched are
 * removed.
 */
namespace MIVEVEX.Xbox.Common.Merge
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;

    public static class MergeableExtensions
    {
        public static void Merge<T>(this IList<T> oldCollection, IList<T> newCollection)
        {
            // Uses the default flags, and relies on the list also implementing non-generic IList;
            // otherwise the cast yields null.
            Merge(oldCollection as IList, newCollection as IList);
        }

        public static void Merge(this IList oldCollection, IList newCollection, bool insertNewInstancesFirst = true, bool removeUnupdatedOldInstances = true)
        {
            List<object> updatedItems = new List<object>();
            int insertIndex = 0;
            foreach (object newItem in newCollection)
            {
                bool mergedItem = false;
                foreach (object oldItem in oldCollection)
                {
                    // Check if the types are the same before continuing
                    if (newItem.GetType() == oldItem.GetType())
                    {
                        // Check if IMergeable
                        IMergeable newMergeableItem = newItem as IMergeable;
                        IMergeable oldMergeableItem = oldItem as IMergeable;
                        // When both items are IMergeable, only identifiers are compared; two such
                        // items with different identifiers never fall through to the reference
                        // check. The inner loop does not stop at a match, so one new item can
                        // update several old items that share its identifier.
                        if (newMergeableItem != null && oldMergeableItem != null)
                        {
                            // Compare by merge identifier
                            if (oldMergeableItem.MergeIdentifier == newMergeableItem.MergeIdentifier)
                            {
                                oldMergeableItem.Merge(newMergeableItem);
                                mergedItem = true;
                                updatedItems.Add(oldMergeableItem);
                            }
                        }

                        // Compare by reference
                        else if (newItem == oldItem)
                        {
                            oldItem.Merge(newItem);
                            mergedItem = true;
                            updatedItems.Add(oldItem);
                        }

                        // Note that we don't compare by value here because we cannot gurantee that the
                        // comparison will produce the desired result.
                    }
                }

                // Did we find a merge?
                if (!mergedItem)
                {
                    if (insertNewInstancesFirst)
                    {
                        // Unmatched items go before the old ones, in their own order: new items
                        // A, B give A, B, old...
                        oldCollection.Insert(insertIndex++, newItem);
                    }
                    else
                    {
                        oldCollection.Add(newItem);
                    }

                    // Recording the inserted item keeps it from being removed by the cleanup
                    // below.
                    updatedItems.Add(newItem);
                }
            }

            if (removeUnupdatedOldInstances)
            {
                // Clean unupdated values
                List<object> itemsToRemove = new List<object>();
                foreach (object item in oldCollection)
                {
                    if (!updatedItems.Contains(item))
                    {
                        itemsToRemove.Add(item);
                    }
                }

                foreach (object item in itemsToRemove)
                {
                    oldCollection.Remove(item);
                }
            }
        }

        public static void Merge(this object oldCopy, object newCopy)
        {
            // Mismatched runtime types throw ArgumentException; a null on either side throws
            // NullReferenceException from GetType.
            if (oldCopy.GetType() != newCopy.GetType())
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Could not merge type {0} with type {1}", oldCopy.GetType().Name, newCopy.GetType().Name));
            }

            // Only properties with both a public getter and a public setter and no index
            // parameters are touched.
            foreach (PropertyInfo property in oldCopy.GetType().GetProperties().Where(p => p.GetGetMethod() != null && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0))
            {
                // A list-typed property (IList, List<T>, ObservableCollection<T>...) is merged in
                // place when both objects hold a list; otherwise its value is replaced.
                if (typeof(IList).IsAssignableFrom(property.PropertyType) && property.GetValue(oldCopy, null) != null && property.GetValue(newCopy, null) != null)
                {
                    var oldCollection = (IList)property.GetValue(oldCopy, null);
                    var newCollection = (IList)property.GetValue(newCopy, null);
                    // Merging into the existing list keeps its instance and its matched items
                    // rather than swapping in the new list.
                    oldCollection.Merge(newCollection);
                }
                else
                {
                    var newValue = property.GetValue(newCopy, null);
                    // A null in the new copy overwrites the old value: old Tags [x] with new Tags
                    // null leaves old Tags null.
                    property.SetValue(oldCopy, newValue, null);
                }
            }
        }
    }
}
