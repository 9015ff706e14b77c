using System;

namespace Bentley.General
{
	/// <summary>
	/// Base for objects reached across application domains that must stay alive for as long as their
	/// domain does: a null lifetime service gives the remoting proxy an infinite lease, so the object
	/// is never disconnected while a caller in another domain still holds it.
	/// </summary>
	public abstract class LongLivedMarshalByRefObject : MarshalByRefObject
	{
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
