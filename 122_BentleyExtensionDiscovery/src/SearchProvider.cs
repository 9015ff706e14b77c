/*
 * Base contract for components that list extensions by category and compatibility.
 */
using System.Collections.Generic;

namespace Bentley.ExtensionDiscovery
	{
	public abstract class SearchProvider
		{
		public abstract IList<ExtensionDescriptor> FindExtensions (string category, string compatibility);
		}
	}
