using System;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// These are single-bit flags and can be combined; None is 0, meaning no break was detected.
    /// </summary>
    [Flags]
    public enum LxoEnvelopeBreaks
        {
        /// <summary><para>No Breaks Detected</para></summary>
        None    = 0,
        /// <summary><para>Envelope Corner Value Break</para></summary>
        Value = (1<<0),
        /// <summary><para>Envelope Corner Slope Break</para></summary>
        Slope = (1<<1),
        /// <summary><para>Envelope Corner Weight Break</para></summary>
        Weight  = (1<<2),
        } ;
    }
