using GalaSoft.MvvmLight;
using System;
using System.ComponentModel;

namespace Bentley.Connect.Client.ViewModel.Productivity
{
    public class SearchViewModelBase : ViewModelBase, INotifyPropertyChanged, IDisposable
    {

        private string textSearched;

        public string TextSearched
        {
            get
            {
                return textSearched;
            }
            set
            {
                // A null value is ignored, so the text can only be replaced by another string.
                if (value == null)
                    return;
                textSearched = value;
                RaisePropertyChanged(@"TextSearched");
            }
        }

        /// <summary>
        /// This sets the text without raising TextSearched, so bound views keep showing the old
        /// value until something else refreshes them.
        /// </summary>
        protected void SetTextSearched(string textSearched)
        {
            this.textSearched = textSearched;
        }

        /// <summary>
        /// This event is declared on this class itself and forwards to the one inherited from
        /// ViewModelBase.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged
        {
            add { base.PropertyChanged += value; }
            remove { base.PropertyChanged -= value; }
        }

        #region Disposable

        /// <summary>
        /// Dispose method of the class
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Method containing code that can dispose
        /// </summary>
        /// <param name="disposing">flag whether to dispose</param>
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
        private bool disposed = false;

        #endregion

    }
}
