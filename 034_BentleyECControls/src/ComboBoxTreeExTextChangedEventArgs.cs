/*
 * Declares a text-changed handler signature: a sender object plus plain EventArgs, no extra data.
 */
namespace Bentley.EC.Controls {
    using System;

    public delegate void ComboBoxTreeExTextChangedEventHandler(object senderIn, System.EventArgs eventArgsIn);
}
