using System;
using System.Collections;

namespace Bentley.Cloud.ThickClient.Util.YACLAP
{
	/// <summary>
	/// A collection of VariableValue pairs.
	/// </summary>
	internal class VVPairs : System.Collections.CollectionBase, System.IDisposable
	{

		#region Constuctors/Destructors
		/// <summary>
		/// Constructs a VariableValue list
		/// </summary>
		internal VVPairs()
		{
		}
		#endregion
		
		/// <summary>
		/// Adds a new VVPair to the ArrayList
		/// </summary>
		/// <param name="variable">The variable/param to be set</param>
		/// <param name="value">The value that will be assigned to the variable when used with ArgParser</param>
		public void Add(string variable, string value)
		{
			// This is a linear scan with ordinal comparison. A duplicate updates the existing pair
			// in place, so each variable appears once, at the position of its first occurrence.
			foreach (VVPair existing in this.List)
			{
				if (existing.Variable == variable)
				{
					existing.Value = value;
					return;
				}
			}

			VVPair vvPair = new VVPair(variable, value);
			this.List.Add(vvPair);
		}

		/// <summary>
		/// Indexer to get the VVPair from the collection by name
		/// </summary>
		public VVPair this[string variable]
		{
			get
			{
				foreach (VVPair p in this.List)
				{
					if (p.Variable == variable)
					{
						return p;
					}
				}
				
				// A miss returns a new empty pair each time, never null. Writing to its Value does
				// not add it to the collection.
				return new VVPair();
			}
		}

		/// <summary>
		/// Indexer to get the VVPair from the collection by index
		/// </summary>
		public VVPair this[int index]
		{
			get
			{
				return (VVPair)this.List[index];
			}
		}

		#region IDisposable Members
		/// <summary>
		/// Disposes of the VVPairs.  Iterates through the collection and disposes of each VVPair
		/// </summary>
		public void Dispose()
		{
			// Each pair is disposed, then the list is cleared, so the collection is empty
			// afterwards.
			foreach (VVPair pair in this.List)
			{
				pair.Dispose();
			}
			this.List.Clear();
		}

		#endregion

	}
}
