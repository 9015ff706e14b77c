#region using
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.Api_5_0;
#endregion using
namespace Bentley.Structural.Ism.ApiImp
{
	/// <summary>
	/// IIsmCustomSection interface implementation
	/// <remarks>
	/// This class represents a user defined custom structural section
	/// described by a 2d shape.
	/// </remarks>
	/// </summary>
	public class IsmCustomSection : IsmConstantSection, IIsmCustomSection, Api_3_0.IIsmCustomSection, Api_4_0.IIsmCustomSection
	{
		#region Static section creation 

		protected static IsmPropertyHolderInfo s_propertyHolderInfo;

		static IsmCustomSection ()
		{
			s_propertyHolderInfo = new IsmPropertyHolderInfo (IsmObjectType.CustomSection, "IsmCustomSection");
			// The static constructor runs once per type, so this setup finishes before any
			// instance reads s_propertyHolderInfo.
			InitializePropertyHolderInfo (s_propertyHolderInfo);
		}

		/// <summary>
		/// Touching this method makes sure the class is initialized
		/// </summary>
		public static void InitializeClass ()
		{
		}

        /// <summary>
        /// Initializes the property holder info of the base class
        /// </summary>
        protected static void InitializePropertyHolderInfo (IsmPropertyHolderInfo info)
        {
			IsmConstantSection.InitializePropertyHolderInfo (info);
        }

		/// <summary>
		/// Returns this type's own static info, not the base class's.
		/// </summary>
		protected override IsmPropertyHolderInfo PropertyHolderInfo ()
		{
			return s_propertyHolderInfo;
		}
		#endregion

		#region internal Construction


		/// <summary>
		/// Constructor
		/// </summary>
		public IsmCustomSection (IECInstance ecInstance, IsmModel ismModel)
			: base (ecInstance, ismModel)
		{

		}
		#endregion internal Construction


		#region Validation
		/// <summary>
		/// check results
		/// </summary>
		public override void StandardsCheck (IsmStandardsCheckResults checkResults)
		{
			// Base checks run first; the shape check adds to the same results.
			base.StandardsCheck (checkResults);
			checkResults.CheckNonNull ("Shape.Required", this, Shape, "Shape must be set.");
		}
		#endregion Validation


		#region IIsmCustomSection Members
		/// <summary>
		/// Gets or sets the section shape
		/// </summary>
		public IsmShape2D Shape
		{
			get
			{
				return (IsmShape2D)GetProperty ("Shape");
			}
			set
			{
				// Null skips centring and clears the property; StandardsCheck then reports
				// "Shape.Required".
				if (value == null)
				{
					ForceSetProperty ("Shape", null);
				}
				else
				{
					// Every non-null outline is recentred before it is stored, so reading Shape
					// back returns the result of CenterShapeOnCentroid, not necessarily the object
					// that was assigned.
					IsmShape2D newValue = CenterShapeOnCentroid (value);
					ForceSetProperty ("Shape", newValue);
				}
			}
		}


		/// <summary>
		/// Gets or sets the section shape
		/// </summary>
		Api_3_0.IIsmShape2D Api_3_0.IIsmCustomSection.Shape
		{
			get
			{
				return this.Shape;
			}
			set
			{
				// Going through the main Shape setter keeps the centroid recentring for callers of
				// every interface version.
				this.Shape = SC.Cast (value);
			}
		}

		/// <summary>
		/// Gets or sets the section shape
		/// </summary>
		Api_4_0.IIsmShape2D Api_4_0.IIsmCustomSection.Shape
		{
			get
			{
				return this.Shape;
			}
			set
			{
				this.Shape = SC.Cast (value);
			}
		}

		/// <summary>
		/// Gets or sets the section shape
		/// </summary>
		Api_5_0.IIsmShape2D Api_5_0.IIsmCustomSection.Shape
		{
			get
			{
				return this.Shape;
			}
			set
			{
				this.Shape = SC.Cast (value);
			}
		}
		#endregion IIsmCustomSection Members
	}
}
