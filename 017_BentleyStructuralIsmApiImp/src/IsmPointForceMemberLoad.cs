using System;
using Bentley.ECObjects.Instance;
using Bentley.Geometry;
using Bentley.Structural.Ism;
using ApiXp_5_0 = Bentley.Structural.Ism.Api_5_0;
using Api_3_0 = Bentley.Structural.Ism.Api_3_0;
using Api_4_0 = Bentley.Structural.Ism.Api_4_0;

namespace Bentley.Structural.Ism.ApiImp
{
	/// <summary>
	/// IsmPointForceMemberLoad
	/// </summary>
	public class IsmPointForceMemberLoad : IsmForceMemberLoad, Api_3_0.IIsmPointForceMemberLoad, Api_4_0.IIsmPointForceMemberLoad, ApiXp_5_0.IIsmPointForceMemberLoad
	{
		#region Constructors etc.
		/// <summary>
		/// Class initializer for the IsmPointForceMemberLoad class.
		/// </summary>
		static IsmPointForceMemberLoad ()
		{
			// The static constructor runs once, before the type is first used. Every instance then
			// shares this info, built for object type PointForceMemberLoad under the class name
			// "IsmPointForceMemberLoad".
			s_propertyHolderInfo = new IsmPropertyHolderInfo (ApiXp_5_0.IsmObjectType.PointForceMemberLoad, "IsmPointForceMemberLoad");
			InitializePropertyHolderInfo (s_propertyHolderInfo);
		}

		/// <summary>
		/// This is overridden by subclasses that wrap ECObject classes that derive from other classes.
		/// That is - InitializePropertyHolderInfo() of the subclass should call the InitializePropertyHolderInfo() method of the
		/// base class instead of AddClassProperty.
		/// </summary>
		public static new void InitializeClass ()
		{ // This method does nothing - but it makes all the calls to *other* InitializeClass() methods obvious to the code.
		}

		/// <summary>
		/// Initializes the property holder information for this class.
		/// </summary>
		/// <param name="info">The property holder information.</param>
		protected static new void InitializePropertyHolderInfo (IsmPropertyHolderInfo  info)
		{
			// The force-member-load properties are inherited first, then the point-specific ones
			// are added below.
			IsmForceMemberLoad.InitializePropertyHolderInfo (info);

			// IsNodalLoad is a nullable bool, so null stands for "not set" as distinct from false.
			info.AddEcBoolProperty				   ("IsNodalLoad", Api.V1, Api.V5, PropertyEditability.Editable);                              
			// Location uses the Global coordinate system as a position. Force and Moment use
			// GlobalVector, so they are directions along global axes, not positions. All four
			// properties span API versions 1 through 5.
			info.AddEcGeometryProperty			   ("Location"   , Api.V1, Api.V5, typeof (IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.Global      , PropertyEditability.Editable, "L");
			info.AddEcGeometryProperty			   ("Force"      , Api.V1, Api.V5, typeof (IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Editable, "F");
			info.AddEcGeometryProperty			   ("Moment"     , Api.V1, Api.V5, typeof (IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Editable, "F_L");
		}

		/// <summary>
		/// Constructs a new IsmPointForceMemberLoad.
		/// </summary>
		/// <param name="ecInstance"></param>
		/// <param name="ismModel"></param>
		public IsmPointForceMemberLoad (IECInstance ecInstance, IsmModel ismModel)
			: base (ecInstance, ismModel)
		{
		}
		#endregion

		#region IsmPropertyHolder/IsmObject overrides
		/// <summary>
		/// Gets the property holder information associated with this type.
		/// </summary>
		/// <returns>The property holder information associated with this type.</returns>
		protected override IsmPropertyHolderInfo PropertyHolderInfo ()
		{
			// This returns the shared static info, not per-instance data.
			return s_propertyHolderInfo;
		}

		/// <summary>
		/// Checks the object for standards violations.
		/// </summary>
		/// <param name="checkResults">Where to store any standards violations found.</param>
		public override void StandardsCheck (IsmStandardsCheckResults checkResults)
		{
			base.StandardsCheck (checkResults);
			// Only Location and Force are checked. A null Moment or null IsNodalLoad produces no
			// standards violation.
			checkResults.CheckNonNull ("Location.Required"   , this, this.Location   , "Location must be set.");
			checkResults.CheckNonNull ("Force.Required"      , this, this.Force      , "Force must be set.");
		}

		#endregion

		#region properties

		/// <summary>
		/// Location.
		/// </summary>
		public IsmPoint3D Location
		{
			get
			{
				return (IsmPoint3D) GetProperty ("Location");
			}
			set
			{
				SetProperty ("Location", (object) value);
			}
		}

		/// <summary>
		/// Gets/sets the value of the Force property.
		/// </summary>
		public IsmPoint3D Force
		{
			get
			{
				return (IsmPoint3D) GetProperty ("Force");
			}
			set
			{
				SetProperty ("Force", (object) value);
			}
		}

		/// <summary>
		/// Gets/sets the value of the IsNodalLoad property.
		/// </summary>
		public System.Nullable <bool> IsNodalLoad
		{
			get
			{
				// Unboxing to Nullable<bool> lets an unset property come back as null instead of
				// throwing.
				return (System.Nullable<bool>)GetProperty ("IsNodalLoad");
			}
			set
			{
				SetProperty ("IsNodalLoad", (object) value);
			}
		}

		/// <summary>
		/// Moment.
		/// </summary>
		public IsmPoint3D Moment
		{
			get
			{
				return (IsmPoint3D) GetProperty ("Moment");
			}
			set
			{
				SetProperty ("Moment", (object) value);
			}
		}
		#endregion

		#region IIsmPointForceMemberLoad Members
		ApiXp_5_0.IIsmPoint3D ApiXp_5_0.IIsmPointForceMemberLoad.Force
		{
			get
			{
				return this.Force;
			}
			set
			{
				// Every API version writes through the typed Force property, so StandardsCheck
				// sees the same value whichever interface set it.
				this.Force = SC.Cast (value);
			}
		}
		Api_3_0.IIsmPoint3D  Api_3_0.IIsmPointForceMemberLoad.Force
		{
			get
			{
				return this.Force;
			}
			set
			{
				this.Force = SC.Cast (value);
			}
		}

		Api_4_0.IIsmPoint3D  Api_4_0.IIsmPointForceMemberLoad.Force
		{
			get
			{
				return this.Force;
			}
			set
			{
				this.Force = SC.Cast (value);
			}
		}

		/// <summary>
		/// All three interface versions share one IsNodalLoad value, and null passes through
		/// unchanged in both directions.
		/// </summary>
		bool? Api_3_0.IIsmPointForceMemberLoad.IsNodalLoad
		{
			get
			{
				return this.IsNodalLoad;
			}
			set
			{
				this.IsNodalLoad = value;
			}
		}

		bool? Api_4_0.IIsmPointForceMemberLoad.IsNodalLoad
		{
			get
			{
				return this.IsNodalLoad;
			}
			set
			{
				this.IsNodalLoad = value;
			}
		}

		bool? ApiXp_5_0.IIsmPointForceMemberLoad.IsNodalLoad
		{
			get
			{
				return this.IsNodalLoad;
			}
			set
			{
				this.IsNodalLoad = value;
			}
		}

		/// <summary>
		/// Location follows the same rule as Force: each interface version reads and writes the one
		/// typed property.
		/// </summary>
		ApiXp_5_0.IIsmPoint3D ApiXp_5_0.IIsmPointForceMemberLoad.Location
		{
			get
			{
				return this.Location;
			}
			set
			{
				this.Location = SC.Cast (value);
			}
		}

		Api_3_0.IIsmPoint3D Api_3_0.IIsmPointForceMemberLoad.Location
		{
			get
			{
				return this.Location;
			}
			set
			{
				this.Location = SC.Cast (value);
			}
		}

		Api_4_0.IIsmPoint3D Api_4_0.IIsmPointForceMemberLoad.Location
		{
			get
			{
				return this.Location;
			}
			set
			{
				this.Location = SC.Cast (value);
			}
		}

		/// <summary>
		/// Moment is shared the same way and stays optional, since StandardsCheck does not require
		/// it.
		/// </summary>
		ApiXp_5_0.IIsmPoint3D ApiXp_5_0.IIsmPointForceMemberLoad.Moment
		{
			get
			{
				return this.Moment;
			}
			set
			{
				this.Moment = SC.Cast (value);
			}
		}
		Api_3_0.IIsmPoint3D Api_3_0.IIsmPointForceMemberLoad.Moment
		{
			get
			{
				return this.Moment;
			}
			set
			{
				this.Moment = SC.Cast (value);
			}
		}

		Api_4_0.IIsmPoint3D Api_4_0.IIsmPointForceMemberLoad.Moment
		{
			get
			{
				return this.Moment;
			}
			set
			{
				this.Moment = SC.Cast (value);
			}
		}
		#endregion

    #region Protected data
        /// <summary>
        /// This is assigned once in the static constructor and returned by PropertyHolderInfo for
        /// every instance.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;
		#endregion

	}
}
