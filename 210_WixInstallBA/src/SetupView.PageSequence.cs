using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace WixInstallBA
{
    public partial class SetupView
    {
        /// <summary>The buttons a modal message offers.</summary>
        public enum DialogType
        {
            OKOnly,
            OKCancel,
            YesNo
        }

        public bool IsUISequenceContainsForwardPage
        {
            // The progress page at the bottom of the forward sequence is not a page of the sequence.
            get { return _uiSequencForward.Any(page => page != _progressPage); }
        }

        /// <summary>Leaves the sequence for the progress page and plans the planned action.</summary>
        public void ButtonClick_PageChange_ProgressPage(object sender, RoutedEventArgs e)
        {
            ButtonClick_PageChange(_currentPage, _progressPage, true);
            WixInstallBA.Plan();
        }

        /// <summary>Makes the layout's UI sequence of the given action (a launch action's name) the pages to come.</summary>
        public void UpdatePrimaryUISequence(string action)
        {
            UpdateUISequenceItems(WixInstallBA.SetupModel.LayoutSettings.UISequences.Find(uiSeq => uiSeq.Action == action));
        }

        /// <summary>Puts a companion product's pages before the pages to come.</summary>
        public void UpdateSecondaryProductUISequenceItems(SecondarySequence secondarySequence)
        {
            foreach (string pageName in secondarySequence.Sequence.Split(',').Select(name => name.Trim()).Reverse())
            {
                Grid page = GetPageByName(pageName);
                if (page == null)
                {
                    WixInstallBA.SetupModel.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Error, string.Format("Cannot find page with name {0}. Continuing with adding next page...", pageName));
                    continue;
                }
                _uiSequencForward.Push(page);
            }
        }

        /// <summary>Forgets the pages to come and the pages passed.</summary>
        public void ClearUISequence()
        {
            _uiSequencForward.Clear();
            _uiSequencBackward.Clear();
        }

        /// <summary>
        /// Shows a message over the window; when the user accepts it, the callback runs (its result: whether it
        /// succeeded, and what it gives back).
        /// </summary>
        public void ShowModalDialog(string title, string message, string details, Func<(bool, object)> onAccept, DialogType dialogType)
        {
            string text = string.IsNullOrEmpty(details) ? message : message + Environment.NewLine + details;
            MessageBoxButton buttons = dialogType == DialogType.OKCancel ? MessageBoxButton.OKCancel : dialogType == DialogType.YesNo ? MessageBoxButton.YesNo : MessageBoxButton.OK;
            MessageBoxResult answer = MessageBox.Show(this, text, title, buttons);
            if (answer == MessageBoxResult.OK || answer == MessageBoxResult.Yes)
                onAccept?.Invoke();
        }
    }
}
