/*
 * Builds the display label for one hour-of-day choice, in either 24-hour or 12-hour form. The
 * label is computed only in the constructor from the hour and the two flags, so later setting Hour
 * does not change Text. ToString returns the label.
 */
using System;
using System.Windows.Resources;
using Bentley.Connect.Client.Properties;
using GalaSoft.MvvmLight;

namespace Bentley.Connect.Client.ViewModel
{
    public class CheckUpdateTimeViewModel : ViewModelBase, IDisposable
    {
        private uint _hour;
        private string _text;

        /// <summary>
        /// In 24-hour mode, 14 gives "14:00" and 7 gives "07:00" or "7:00" depending on
        /// includeLeadingZero. In 12-hour mode, 1 to 11 use Settings_AM, 0 uses Pref_Time_AM with
        /// 12, and 12 to 23 use Pref_Time_PM with the hour shifted down by 12 where needed. Hours
        /// above 23 fall into the last branch and are shifted the same way.
        /// </summary>
        public CheckUpdateTimeViewModel(uint hour, bool is24HourFormat, bool includeLeadingZero)
        {
            Hour = hour;
            if (is24HourFormat)
            {
                // Two-digit hours never get padding.
                if (Hour > 9)
                    Text = Hour.ToString() + ":00";
                else
                    Text = includeLeadingZero ? "0" + Hour.ToString() + ":00" : Hour.ToString() + ":00";
            }
            else
            {
                // Hours 1 to 9 are padded only when includeLeadingZero is set, so 7 passes "07" or
                // "7" into the AM format.
                if (0 < Hour && Hour < 10)
                {
                    var hourString = includeLeadingZero ? "0" + Hour.ToString() : Hour.ToString();
                    Text = string.Format(Resources.Settings_AM, hourString, "00");
                }
                else if (9 < Hour && Hour < 12)
                {
                    // Hours 10 and 11 are already two digits and are passed unpadded.
                    Text = string.Format(Resources.Settings_AM, Hour, "00");
                }
                else if (Hour == 0)
                {
                    // Midnight is shown as 12 in the AM format rather than 0.
                    Text = string.Format(Resources.Pref_Time_AM, 12, "00");
                }
                else if (Hour == 12)
                    Text = string.Format(Resources.Pref_Time_PM, Hour, "00");
                else if (12 < Hour && Hour < 22)
                {
                    // Hours 13 to 21 become 1 to 9, so 15 gives "03" or "3" as the PM hour.
                    var pmHour = Hour - 12;
                    var hourString = includeLeadingZero ? "0" + pmHour.ToString() : pmHour.ToString();
                    Text = string.Format(Resources.Pref_Time_PM, hourString, "00");
                }
                else
                {
                    // Reached only for hours 22 and above, so Hour - 12 cannot underflow the uint;
                    // 22 gives 10 and 23 gives 11.
                    Text = string.Format(Resources.Pref_Time_PM, Hour - 12, "00");
                }
            }
        }

        public uint Hour
        {
            get { return _hour; }
            set
            {
                _hour = value;
                RaisePropertyChanged("Hour");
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

        public override string ToString()
        {
            return Text;
        }

        /// <summary>
        /// Nothing is released or cleared here.
        /// </summary>
        public void Dispose()
        {

        }
    }
}
