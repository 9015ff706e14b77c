/*
 * Defines the kinds of detail display the plugin can choose from, plus a string comparer that
 * rejects null arguments before handing the pair to NaturalStringComparer.NaturalCompare.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using Bentley.General;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence;
using Bentley.ECObjects;
using Bentley.Exceptions;
using Bentley.EC.Controls;
using Bentley.EC.Presentation;
using Bentley.EC.Persistence.Query;
using Bentley.ECObjects.Expressions;

namespace Bentley.ConfigurableECPlugin
{
    public enum ConfigurableECPluginDetailsType
    {
        PropertyPane,
        ECGrid,
        DelayedInfo,
        None
    };

    internal class ConfigurableNaturalStringComparer : IComparer<string>
    {
        #region IComparer<string> Members
        public int Compare(string x, string y)
        {
            // A null argument raises an ArgumentNullException built through ThrowingPolicy.Apply
            // instead of being ordered, unlike default string comparison, which sorts null first.
            if (null == x)
                throw ThrowingPolicy.Apply(new ArgumentNullException("x"));
            if (null == y)
                throw ThrowingPolicy.Apply(new ArgumentNullException("y"));

            return NaturalStringComparer.NaturalCompare(x, y);
        }
        #endregion
    };
}
