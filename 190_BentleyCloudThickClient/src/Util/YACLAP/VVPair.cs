using System;

namespace Bentley.Cloud.ThickClient.Util.YACLAP
{
	/// <summary>
	/// VariableValue pair.  Used by ArgParser and is it's return type
	/// </summary>
	public class VVPair : System.IDisposable
	{
		#region Constructors/Destructors
		/// <summary>
		/// Constructs a VariableValue pair
		/// </summary>
		internal VVPair()
		{
		}

		/// <summary>
		/// Constructs and instance of a VariableValue pair with the given values
		/// </summary>
		/// <param name="variable">The variable/param to be set</param>
		/// <param name="value">The value that will be assigned to the variable when used with ArgParser</param>
		internal VVPair(string variable, string value) : this()
		{
			// No null check is made, so a null variable or value is stored as given.
			_variable = variable;
			_value = value;
		}
		#endregion

		#region Public Property Methods and Public Interface
		/// <summary>
		/// Variable/Parameter to be compared by ArgParser
		/// </summary>
		public string Variable
		{
			get
			{
				// Variable is fixed at construction. Only Value can change, which is how
				// VVPairs.Add applies a repeated switch.
				return _variable;
			}
		}

		/// <summary>
		/// The value of the Variable to be compared by ArgParser
		/// </summary>
		public string Value
		{
			get
			{
				// Defaults to "", which is what the not-found pair from VVPairs reports.
				return _value;
			}
			set
			{
				_value = value;
			}
		}
		#endregion

		#region IDisposable Members
		/// <summary>
		/// Disposes of a VVPair
		/// </summary>
		public void Dispose()
		{
		}

		#endregion
	
		#region Private Member Data
		/// <summary>
		/// <see cref="Variable"/>
		/// </summary>
		private string _variable = string.Empty;
		
		/// <summary>
		/// <see cref="Value"/>
		/// </summary>
		private string _value = string.Empty;
		#endregion
	}
}
