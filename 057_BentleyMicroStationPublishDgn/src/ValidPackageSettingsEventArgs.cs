/*
 * Event data carrying one public flag that says whether package settings are valid, set by the
 * constructor.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.MicroStation.PublishDgn
    {
    public class ValidPackageSettingsEventArgs : EventArgs
        {
        public bool IsValidPackageSettings;
        /// <summary>
        /// U1 marshals this bool as a one-byte value.
        /// </summary>
        public ValidPackageSettingsEventArgs ([MarshalAs(UnmanagedType.U1)] bool isValidPackageSettings)
            {
            IsValidPackageSettings = isValidPackageSettings;
            }
        }
    }
