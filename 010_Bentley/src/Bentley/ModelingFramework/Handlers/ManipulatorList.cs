/*
 * Holds a public list of BaseManipulator objects, which callers read and change directly.
 */
using System.Collections.Generic;
using Bentley.GeometryNET;
using Bentley.DgnPlatformNET;
using Bentley.ModelingFramework.MicrostationTools;

namespace Bentley.ModelingFramework.Handlers
{
	public class ManipulatorList
	{
		public List<BaseManipulator> m_activeManipulatorList;
	}
}
