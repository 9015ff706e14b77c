/*
 * Bindable recipient entry pairing a user id and a recipient string with a bitmap, plus a shallow
 * Clone. Setters skip the notification when the new value equals the stored one.
 */
using Bentley.Connect.Advisor.UI.Common;

namespace Bentley.Connect.Advisor.UI.Models
{
    using System.Windows.Media.Imaging;

    /// <summary>
    /// Defines the <see cref="RecipientData" />
    /// </summary>
    public class RecipientData : ViewModelBase
    {
        #region Fields
        private string m_UserId;
        private string m_Recipient;
        private BitmapImage m_ImageData;
        #endregion

        #region Properties
        public string UserId
        {
            get
            {
                return m_UserId;
            }

            set
            {
                if (m_UserId == value)
                {
                    return;
                }

                m_UserId = value;
                RaisePropertyChanged(nameof(UserId));
            }
        }

        public string Recipient
        {
            get
            {
                return m_Recipient;
            }

            set
            {
                if (m_Recipient == value)
                {
                    return;
                }

                m_Recipient = value;
                RaisePropertyChanged(nameof(Recipient));
            }
        }

        public BitmapImage ImageData
        {
            get
            {
                return m_ImageData;
            }

            set
            {
                // BitmapImage does not overload ==, so this compares references. A different
                // object holding the same picture still triggers a notification.
                if (m_ImageData == value)
                {
                    return;
                }

                m_ImageData = value;
                RaisePropertyChanged(nameof(ImageData));
            }
        }
        #endregion

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>Returns an object.</returns>
        public object Clone()
        {
            // MemberwiseClone copies each field, so the clone shares the same BitmapImage object.
            // Setting a property on the copy afterwards replaces only the copy's reference.
            return this.MemberwiseClone();
        }
    }
}
