using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;

using System.Linq;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// The specification of a nodal reaction (i.e., a reaction at a specific point in space).
    /// </summary>
    public class IsmPointReaction : IsmReaction, Bentley.Structural.Ism.Api_3_0.IIsmPointReaction, Bentley.Structural.Ism.Api_4_0.IIsmPointReaction, Bentley.Structural.Ism.Api_5_0.IIsmPointReaction
    {
        /// <summary>
        /// One holder shared by every IsmPointReaction. The static constructor fills it once, and
        /// PropertyHolderInfo returns it for all instances.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo = new IsmPropertyHolderInfo(IsmObjectType.PointReaction, "IsmPointReaction");

        /// <summary>
        /// This runs before the first use of the type, so an empty call to InitializeClass is
        /// enough to make sure the properties are registered.
        /// </summary>
        static IsmPointReaction()
        {
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        /// <summary>
        /// Initializes the class. Does nothing.
        /// </summary>
        public static void InitializeClass() { }

        /// <summary>
        /// Initializes the specified property holder information.
        /// </summary>
        /// <param name="info">The information.</param>
        protected static new void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            // The base registration comes first, so this holder also carries the properties
            // inherited from IsmReaction.
            IsmReaction.InitializePropertyHolderInfo(info);

            // Location uses the Global system as a position. Force and Moment below use
            // GlobalVector, so they are read as directions and magnitudes, not as points.
            info.AddEcGeometryProperty("Location", Api.V3, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.Global, PropertyEditability.Editable, "L");
            info.AddEcGeometryProperty("Force", Api.V3, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Editable, "F");
            info.AddEcGeometryProperty("Moment", Api.V3, Api.V5, typeof(IsmPoint3D), PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Editable, "F_L");

        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ecInstance">The underlying EC instance. May be null (not so useful).</param>
        /// <param name="ismModel">The IsmModel containing this object.</param>
        public IsmPointReaction(Bentley.ECObjects.Instance.IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel) { }
        /// <summary>
        /// Computes the runtime property holder information.
        /// </summary>
        /// <returns>
        /// The information
        /// </returns>
        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        /// <summary>
        /// Perform standards checks on this object. Derived classes will override this method to provide class-specific standards checks as required.
        /// </summary>
        /// <param name="checkResults">The ISM standards check results.</param>
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            base.StandardsCheck(checkResults);
            // Only Location and Force are required here. Moment may be left null without raising a
            // check result.
            checkResults.CheckNonNull("Location.Required", this, Location, "Location must be set.");
            checkResults.CheckNonNull("Force.Required", this, Force, "Force must be set.");                                                        
        }
        #region API - versioned properties and methods ===========================================

        /// <summary>
        /// First-time initialization.
        /// </summary>
        /// <param name="references">Additional objects required to initialize properties with expected initial values.</param>
        public override void InitializeReferences(object[] references)
        {
            // references must hold at least three entries in this order: a string, an IsmLoadCase
            // and an IsmMember. A shorter array throws IndexOutOfRangeException, and an entry of
            // another type throws InvalidCastException. Null entries pass the casts.
            var form = (string)references[0];
            var load = (IsmLoadCase)references[1];
            var member = (IsmMember)references[2];
            
            ForceSetProperty("LoadCase", load);
            ForceSetProperty("Member", member);
        }
        /// <summary>
        /// Gets/sets the specification for the XYZ location of the physical reaction relative to the current global coordinate system.
        /// </summary>
        public IsmPoint3D Location
        {
            get { return (IsmPoint3D)GetProperty("Location"); }
            set { SetProperty("Location", value); }
        }

        /// <summary>
        /// Gets/sets the specification for the vector representing the overall reaction force XYZ components relative to the current global vector coordinate system.
        /// </summary>
        public IsmPoint3D Force
        {
            get { return (IsmPoint3D)GetProperty("Force"); }
            set { SetProperty("Force", value); }
        }

        /// <summary>
        /// Gets/sets the specification for the vector representing the overall reaction moment XYZ components relative to the current global vector coordinate system.
        /// </summary>
        public IsmPoint3D Moment
        {
            get { return (IsmPoint3D)GetProperty("Moment"); }
            set { SetProperty("Moment", value); }
        }
        /// <summary>
        /// Matches this reaction to its shadow in a prior model version. The two lists are
        /// parallel, so the tolerance at index i applies to the property at index i. Add or remove
        /// them in pairs, or the pairs shift. Member and LoadCase must match exactly (tolerance
        /// 0.0). Location may differ by up to the given tolerance; for example, with tolerance
        /// 0.001 a point moved by 0.0005 still matches. The result of
        /// IsmShadowModelUtilities.CopyShadowId is passed back unchanged.
        /// </summary>
        public bool CopyShadowId(double tolerance)
        {
            List<string> properties = new List<string>();
            List<ShadowPropertyTolerance> propertyTolerances = new List<ShadowPropertyTolerance>();
            properties.Add("Member");
            propertyTolerances.Add(ShadowPropertyTolerance.New(0.0));
            properties.Add("LoadCase");
            propertyTolerances.Add(ShadowPropertyTolerance.New(0.0));
            properties.Add("Location");
            propertyTolerances.Add(ShadowPropertyTolerance.New(tolerance));
            return IsmShadowModelUtilities.CopyShadowId(this, properties, propertyTolerances);
        }


        #region 3.0 API ========================================================================
        /// <summary>
        /// Each API version declares its own IIsmPoint3D type, so every version needs its own
        /// explicit members. They all forward to the same properties, and setters convert the value
        /// with SC.Cast.
        /// </summary>
        Bentley.Structural.Ism.Api_3_0.IIsmPoint3D Bentley.Structural.Ism.Api_3_0.IIsmPointReaction.Force
        {
            get
            {
                return Force;
            }
            set
            {
                Force = SC.Cast(value);
            }
        }
        Bentley.Structural.Ism.Api_3_0.IIsmPoint3D Bentley.Structural.Ism.Api_3_0.IIsmPointReaction.Location
        {
            get
            {
                return Location;
            }
            set
            {
                Location = SC.Cast(value);
            }
        }
        Bentley.Structural.Ism.Api_3_0.IIsmPoint3D Bentley.Structural.Ism.Api_3_0.IIsmPointReaction.Moment
        {
            get
            {
                return Moment;
            }
            set
            {
                Moment = SC.Cast(value);
            }
        }
        /// <summary>
        /// Every versioned CopyShadowId uses the same public method, so all API versions match
        /// shadows by the same properties and tolerances.
        /// </summary>
        bool Bentley.Structural.Ism.Api_3_0.IIsmPointReaction.CopyShadowId(double tolerance)
        {
            return CopyShadowId(tolerance);
        }
        #endregion 3.0 API

        #region 4.0 API ========================================================================
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmPointReaction.Force
        {
            get
            {
                return Force;
            }
            set
            {
                Force = SC.Cast(value);
            }
        }
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmPointReaction.Location
        {
            get
            {
                return Location;
            }
            set
            {
                Location = SC.Cast(value);
            }
        }
        Bentley.Structural.Ism.Api_4_0.IIsmPoint3D Bentley.Structural.Ism.Api_4_0.IIsmPointReaction.Moment
        {
            get
            {
                return Moment;
            }
            set
            {
                Moment = SC.Cast(value);
            }
        }
        bool Bentley.Structural.Ism.Api_4_0.IIsmPointReaction.CopyShadowId(double tolerance)
        {
            return CopyShadowId(tolerance);
        }
        #endregion 4.0 API

        #region 5.0 API ========================================================================
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmPointReaction.Force
        {
            get
            {
                return Force;
            }
            set
            {
                Force = SC.Cast(value);
            }
        }
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmPointReaction.Location
        {
            get
            {
                return Location;
            }
            set
            {
                Location = SC.Cast(value);
            }
        }
        Bentley.Structural.Ism.Api_5_0.IIsmPoint3D Bentley.Structural.Ism.Api_5_0.IIsmPointReaction.Moment
        {
            get
            {
                return Moment;
            }
            set
            {
                Moment = SC.Cast(value);
            }
        }
        bool Bentley.Structural.Ism.Api_5_0.IIsmPointReaction.CopyShadowId(double tolerance)
        {
            return CopyShadowId(tolerance);
        }
        #endregion 5.0 API

        #endregion API - versioned properties and methods ======================================
    }
}
