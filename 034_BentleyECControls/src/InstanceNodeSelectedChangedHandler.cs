/*
 * Handler signature for events that carry the newly selected instance.
 */
using System;

namespace Bentley.EC.Controls
    {
    public delegate void InstanceNodeSelectedChangedHandler (Object sender, InstanceNodeSelectedChangedEventArgs e);
    }
