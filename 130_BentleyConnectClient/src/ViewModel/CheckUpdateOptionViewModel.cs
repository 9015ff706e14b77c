/*
 * Pairs a CheckUpdateOptions value with the text shown for it in a choice list. ToString returns
 * that text, and both properties raise PropertyChanged when set, including the initial assignment
 * in the constructor. Dispose clears the text once and ignores later calls.
 */
using System;
using System.Windows.Resources;
using Bentley.Update.Client;
using GalaSoft.MvvmLight;

namespace Bentley.Connect.Client.ViewModel
{
    public class CheckUpdateOptionViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Holds the option value returned through Option.
        /// </summary>
        private CheckUpdateOptions _option;
        private string _text;

        /// <summary>
        /// Assigns through the properties, so change notifications fire during construction.
        /// </summary>
        public CheckUpdateOptionViewModel(CheckUpdateOptions option, string text)
        {
            Option = option;
            Text = text;
        }
        public CheckUpdateOptions Option
        {
            get
            {
                return _option;
            }
            set
            {
                _option = value;
                RaisePropertyChanged("Option");
            }
        }

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                _text = value;
                RaisePropertyChanged("Text");
            }
        }
        /// <summary>
        /// Returns the display text, so controls that show ToString display it directly.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }

        /// <summary>
        /// Makes Dispose run its body only once.
        /// </summary>
        bool _disposed = false;

        public void Dispose()
        {
            if (_disposed)
                return;

            // Clearing through the property raises PropertyChanged, so any binding still attached
            // shows an empty string.
            Text = string.Empty;

            _disposed = true;
        }
    }
}
