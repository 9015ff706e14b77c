/*
 * Declares a delegate for closeable-state change notifications carrying plain EventArgs.
 */
using System;

namespace Bentley.Windowing
{
	public delegate void CloseableChangedEventHandler(object sender, EventArgs e);
}
