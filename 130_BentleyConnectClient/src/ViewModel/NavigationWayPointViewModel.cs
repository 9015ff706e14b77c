/*
 * Holds one breadcrumb entry: the page key, the text shown for it and its index in the breadcrumb
 * stack, each raising PropertyChanged when set. The setters notify even when the value is
 * unchanged. The dispose pattern only records that disposal happened, and its managed-cleanup
 * branch is empty.
 */
using System;
using System.ComponentModel;
using Bentley.Connect.Client.ViewModel;
using GalaSoft.MvvmLight;

namespace Bentley.Connect.Client.ViewModel
{
    public class NavigationWayPointViewModel : ViewModelBase, INotifyPropertyChanged, IDisposable
    {
        private String m_id;
        private String m_displayText;
        private int m_position;

        #region Constructors
#endregion
#region Properties
        public String Id
        {
            get { return m_id; }
            set
            {
                m_id = value;
                RaisePropertyChanged("Id");
            }
        }
        public String DisplayText
        {
            get { return m_displayText; }

            set
            {
                m_displayText = value;
                RaisePropertyChanged("DisplayText");
            }
        }
        /// <summary>
        /// Set by NavigationBreadCrumbViewModel to the stack count at push time, and compared there
        /// to decide how many crumbs to pop.
        /// </summary>
        public int Position
        {
            get { return m_position; }

            set
            {
                m_position = value;
                RaisePropertyChanged("Position");
            }
        }

        #endregion 

#region Disposable handling
        private bool disposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The body runs once; later calls see disposed already true and do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {

                }
                disposed = true;
            }
        }
#endregion
    }
}
