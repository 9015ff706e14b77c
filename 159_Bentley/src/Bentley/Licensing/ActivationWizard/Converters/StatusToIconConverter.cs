/*
 * Picks an icon resource for an ActivationStatus by key lookup in a ResourceDictionary supplied
 * through the ResourceDictionary property. Pending and Success get their own keys. Every other
 * status, and any value that fails the cast, gets the StatusError resource.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Bentley.Licensing.ActivationWizard.Utils.Model;

#nullable enable

namespace Bentley.Licensing.ActivationWizard.Converters
{
    /// <summary>
    /// Convert a status string to corresponding ResourceDictionary icon.
    /// </summary>
    internal class StatusToIconConverter : IValueConverter
    {
        private ResourceDictionary? _resourceDictionary;
        /// <summary>
        /// Must be assigned before any binding runs Convert, since every path indexes the
        /// dictionary with a null-forgiving operator.
        /// </summary>
        public ResourceDictionary? ResourceDictionary
        {
            get => _resourceDictionary;
            set => _resourceDictionary = value;
        }

        public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var theStatus = (ActivationStatus)value;

                if (theStatus == ActivationStatus.Pending)
                {
                    return _resourceDictionary!["StatusPending"];
                }
                else if (theStatus == ActivationStatus.Success)
                {
                    return _resourceDictionary!["StatusSuccess"];
                }
                else
                {
                    return _resourceDictionary!["StatusError"];
                }
            }
            catch (Exception)
            {
                return _resourceDictionary!["StatusError"];
            }
        }

        public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns true for any input; nothing maps an icon back to a status.
            return true;
        }
    }
}
