using System;
using System.Xml;
using System.Windows.Forms;

namespace Bentley.Axe
{
	/// <summary>
	/// Object that implements the command interface and does absolutely nothing, ostensibly for menu purposes.
	/// </summary>
    public class NullMenuCommand : INodeCommand
	{
		/// <summary>
		/// Init has nothing it needs to do, but it must exist to satisfy the INodeCommands.
		/// </summary>
		/// <param name="editor">Editor where process takes place.</param>
		/// <param name="configurationData">Configuration data for the process.</param>
		public void Init(IEditor editor, XmlElement configurationData)
		{
		}

		/// <summary>
		/// Does nothing specific, returns null
		/// </summary>
		/// <param name="node">The xml node with which to start the command.</param>
		/// <returns>Returns null.</returns>
		public Control Invoke(ISelection node)
		{
			// Returning null means the command produces no control to display.
			return null;
		}

	}

}
