/*
 * Adapts model objects to their view-model wrappers and finds an item's position within a WPF
 * collection view; null inputs give null or -1 instead of an exception.
 */
using Bentley.Connect.Client.Trials;
using System;
using System.ComponentModel;

namespace Bentley.Connect.Client.ViewModel.Productivity.GettingStarted
{
    public static class GettingStartedExtensions
    {
	    /// <summary>
	    /// Builds a new wrapper on every call, so two calls on the same product give two distinct
	    /// view models.
	    /// </summary>
	    public static GettingStartedProductViewModel Convert(this ProductGettingStarted productGettingStarted)
	    {
            if (productGettingStarted == null) return null;
            return new GettingStartedProductViewModel(productGettingStarted);
		}

        public static GettingStartedStepViewModel Convert(this GettingStartedStep gettingStartedStep)
        {
            if (gettingStartedStep == null) return null;
            return new GettingStartedStepViewModel(gettingStartedStep);
        }


        /// <summary>
        /// Walks the view in its current enumeration order and returns the zero-based position of
        /// the first element for which equalityComparer(item, current) is true. It returns -1 when
        /// item is null or nothing matches. Each element is cast to T, so an element of another
        /// type throws InvalidCastException.
        /// </summary>
        public static int IndexOf<T>(this ICollectionView collectionView, T item, Func<T, T, bool> equalityComparer)
        {
            if (item == null) return -1;

            var enumerator = collectionView.GetEnumerator();
            int idx = 0;
            while (enumerator.MoveNext())
            {
                var current = (T) enumerator.Current;
                if (equalityComparer(item, current)) return idx;

                idx++;
            }

            return -1;
        }
    }
}
