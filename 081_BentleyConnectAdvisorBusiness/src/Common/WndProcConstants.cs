namespace Bentley.Connect.Advisor.Business.Common
{
    /// <summary>
    /// Window message constants.
    /// </summary>
    public static class WndProcConstants
    {
        /// <summary>
        /// The w m_ syste m_ menu
        /// </summary>
        public const uint WM_SYSTEMMENU = 0xa4;
        /// <summary>
        /// The w p_ syste m_ menu
        /// </summary>
        public const uint WP_SYSTEMMENU = 0x2;
        /// <summary>
        /// The w m_ close
        /// </summary>
        public const uint WM_CLOSE = 0x10;
        /// <summary>
        /// The s c_ w m_ MI n_ ma x_ info
        /// </summary>
        public const uint SC_WINMINMAXINFO = 0x0112;
        /// <summary>
        /// The s c_ minimize
        /// </summary>
        public const uint SC_MINIMIZE = 0xF020;
        /// <summary>
        /// The s c_ maximize
        /// </summary>
        public const uint SC_MAXIMIZE = 0xf030;
    }
}
