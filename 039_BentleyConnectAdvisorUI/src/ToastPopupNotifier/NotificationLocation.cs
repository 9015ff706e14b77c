namespace Bentley.Connect.Advisor.UI.ToastPopupNotifier
{
    /// <summary>
    /// Class to display the location of the pop up window.
    /// </summary>
    public class NotificationLocation
    {
        /// <summary>
        /// A start and an end position for one toast slot; NotifyMessageManager fills these in and
        /// the popup's XAML binds only the end values.
        /// </summary>
        private readonly double _fromLeft;
        private readonly double _toLeft;
        private readonly double _fromTop;
        private readonly double _toTop;

        /// <summary>
        /// Gets FromLeft.
        /// </summary>
        public double FromLeft { get { return _fromLeft; } }
      
        /// <summary>
        /// Gets ToLeft.
        /// </summary>
        public double ToLeft { get { return _toLeft; } }
      
        /// <summary>
        /// Gets FromTop.
        /// </summary>
        public double FromTop { get { return _fromTop; } }
      
        /// <summary>
        /// Gets ToTop.
        /// </summary>
        public double ToTop { get { return _toTop; } }
       
        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationLocation"/> class.
        /// </summary>
        public NotificationLocation(double fromLeft, double toLeft, double fromTop, double toTop)
        {
            _fromLeft = fromLeft;
            _toLeft = toLeft;
            _fromTop = fromTop;
            _toTop = toTop;
        }
    }
}
