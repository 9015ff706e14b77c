using Bentley.Exceptions;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;

using Bentley.ECSystem.Services;
using Bentley.ECSystem.Session;
using Bentley.ECSystem.Repository;

using System.Runtime.InteropServices;

namespace Bentley.ECSystem
	{
	/// <summary>
	/// Specifies which ECPolicy enforcements are enabled.
	/// </summary>
	public enum ECPolicyEnforcement
		{
		/// <summary>No ECPolicy enforcement will be applied.</summary>
		None = 0,

		/// <summary>ECPolicy enforcement will only be applied if enabled by the application. ("Opt-In" scenarios only)</summary>
		OptInOnly = 1,
		}
	}
