/*
 * Receives knowledge-map JSON from script and passes it on through static events. Create, save and
 * save-as each raise their own event first and then RefreshListsEvent with empty arguments.
 * Because handlers run synchronously, the lists refresh after the create or save work has
 * finished. Each event is checked for null, so an operation with no subscribers does nothing, and
 * any exception is silently swallowed.
 */
using Bentley.Connect.Advisor.UI.EventArguments;
using Bentley.Connect.Advisor.Business.Common;
using System;
using System.Runtime.InteropServices;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using Bentley.Connect.Advisor.UI.ViewModels;
using Bentley.Connect.Advisor.Logging;
using Bentley.Connect.Advisor.UI.Views;
using System.Windows;
using Bentley.Connect.Advisor.Business;
using Bentley.Connect.Advisor.Business.Services;
using Bentley.Connect.Advisor;
using Bentley.Connect.Advisor.Entity;
using Bentley.Connect.SmartAdvisor.UI.Properties;
using Bentley.Connect.Advisor.Entity.KnowledgeMap;
using Bentley.Connect.Advisor.UI;
using Bentley.Connect.Advisor.Entity.LearnModel;

namespace Bentley.Connect.Advisor.UI.Helpers
{
    /// <summary>
    /// ComVisible exposes the public methods to COM callers such as a hosted page's script.
    /// </summary>
    [ComVisible(true)]
    public class TreeViewScriptingHelper
    {
        public static event EventHandler<TreeViewEventArgs> SaveKnowledgeMapClicked;

        public static event EventHandler<TreeViewEventArgs> CreateKnowledgeMapClicked;

        /// <summary>
        /// Carries no data; subscribers reload their lists on their own.
        /// </summary>
        public static event EventHandler<TreeViewEventArgs> RefreshListsEvent;

        public static event EventHandler<TreeViewEventArgs> SaveAsKnowledgeMapClicked;

        public void CreateKnowledgeMap(string kMapJSON)
        {
            try
            {
                if (CreateKnowledgeMapClicked != null)
                {
                    CreateKnowledgeMapClicked(null, new TreeViewEventArgs { KnowledgeMapJSON = kMapJSON});
                }

                if (RefreshListsEvent != null)
                {
                    RefreshListsEvent(null, new TreeViewEventArgs { });
                }
            }
            catch (Exception)
            {

            }
        }

        public void SaveAsKnowledgeMap(string kMapJSON)
        {
            try
            {
                if (SaveAsKnowledgeMapClicked != null)
                {
                    SaveAsKnowledgeMapClicked(null, new TreeViewEventArgs { KnowledgeMapJSON = kMapJSON });
                }

                if (RefreshListsEvent != null)
                {
                    RefreshListsEvent(null, new TreeViewEventArgs { });
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// flag defaults to "0" and is passed through unchanged on the event arguments for the
        /// handler to read.
        /// </summary>
        public void SaveKnowledgeMap(string kMapJSON, string flag = "0")
        {
            try
            {
                if (SaveKnowledgeMapClicked != null)
                {
                    SaveKnowledgeMapClicked(null, new TreeViewEventArgs { KnowledgeMapJSON = kMapJSON, flag = flag});
                }

                if (RefreshListsEvent != null)
                {
                    RefreshListsEvent(null, new TreeViewEventArgs { });
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Does nothing, so calling it has no effect.
        /// </summary>
        public void Close()
        {

        }
    }
}
