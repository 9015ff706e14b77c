using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using Bentley.RibbonView.ViewModels;
using Bentley.MstnPlatformNET;

namespace Bentley.RibbonView.Views
    {
    /// <summary>
    /// This converter will return the appropriate workflow task image.
    /// </summary>
    public class TaskNodeToImageConverter : IValueConverter
        {
        /// <summary>
        /// Both images are loaded once per converter instance, so every item bound through the same
        /// instance shares these two image objects.
        /// </summary>
        private ImageSource _workflowTask;
        private ImageSource _blank;
        /// <summary>
        /// Construct a new <see cref="TaskNodeToImageConverter"/>
        /// </summary>
        public TaskNodeToImageConverter()
            {
            _workflowTask = ImageCacher.GetImageByIconNameAndSize("Workflow",
                new Size(16, 16), MstnPlatformNET.GUI.IconStyle.Shadow);
            _blank = ImageCacher.GetImageByIconNameAndSize("Blank",
                new Size(16, 16), MstnPlatformNET.GUI.IconStyle.Shadow);
            }
        #region Converter

        /// <summary>
        /// Converts the source value to a Image based on item's <see cref="TaskNodeViewModel.IsWorkflowTask"/> property.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
            // A null source yields no image rather than an error, but any other
            // non-TaskNodeViewModel value throws.
            if (value == null)
                return null;

            var model = value as TaskNodeViewModel;

            if (model == null)
                throw new ArgumentNullException("value");

            // Every node that is not a workflow task gets the blank image, which keeps item rows
            // the same width.
            if (model.IsWorkflowTask)
                return _workflowTask;
            else
                return _blank;
            }
        /// <summary>
        /// Converts the source value back to a Image.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
            throw new NotImplementedException();
            }
        #endregion
        }
    }
