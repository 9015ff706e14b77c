/*
 * Converts a bound work set into the recent files header text and falls back to the
 * no-active-project text otherwise.
 */
using Bentley.MstnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon.ViewModels;
using Bentley.RibbonView.Properties;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Bentley.RibbonView.Views
{
    public class RecentFilesLabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Bentley.MstnPlatformNET.Ribbon.ViewModels.WorkSetViewModel)
            {
                string Default_Label = MessageCenter.GetStringFromMessageListResource(-2, 821);
                WorkSetViewModel workSet = value as WorkSetViewModel;

                // The work set's Name is compared with a message-list string, but its Label is
                // what gets shown. A null value, a non-work-set value, or a matching name all
                // produce the fallback text.
                if (workSet.Name != Default_Label)
                {
                    return string.Format(Resources.RecentFiles_Label, workSet.Label);
                }
            }
            return Resources.RecentFiles_LabelNoActiveProject;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Reverse conversion always yields an empty string.
            return string.Empty;
        }
    }
}
