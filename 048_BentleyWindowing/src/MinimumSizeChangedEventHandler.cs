/*
 * Declares a delegate for minimum-size change notifications carrying plain EventArgs.
 */
using System;

namespace Bentley.Windowing
{
	public delegate void MinimumSizeChangedEventHandler(object sender, EventArgs e);
}
