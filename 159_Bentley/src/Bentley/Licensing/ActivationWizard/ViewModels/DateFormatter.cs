/*
 * Moves a date to 23:59:59 on the same calendar day, dropping milliseconds, so a date-only value
 * covers the whole day.
 */
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Bentley.Licensing.ActivationWizard.ViewModels
    {
    internal static class DateFormatter
        {
        public static DateTime AdjustToEndOfDay( DateTime originalDateTime )
            {
            return new DateTime(originalDateTime.Year, originalDateTime.Month, originalDateTime.Day, 23, 59, 59);
            }
        }
    }
