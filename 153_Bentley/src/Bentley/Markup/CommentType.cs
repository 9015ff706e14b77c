using System;

namespace Bentley.Markup
{
    /// <summary>
    /// Which kinds of comments to collect.
    /// </summary>
    [Flags]
    internal enum CommentType
    {
        /// <summary>
        /// Bit flags. Both is User | Audit, so 0x0003 enables both tests in the collector.
        /// </summary>
        User                  =   0x0001,

        Audit                 =   0x0002,

        Both                  =   0x0003,
    }
}
