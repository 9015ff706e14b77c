/*
 * Represents a zone of shear studs on a curve member and exposes it through the version 3, 4 and 5
 * interfaces. Every value lives in the underlying EC instance: the static constructor registers
 * each property by name, and the properties read and write through GetProperty and SetProperty
 * with those same names. Member and Index have no public setters, so InitializeReferences fills
 * them once with ForceSetProperty. StandardsCheck validates the stud values in API units, and
 * SwapProperties exchanges the editable values between two zones.
 */
using System;

using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
using Api_4_0 = Bentley.Structural.Ism.Api_4_0;
using Api_3_0 = Bentley.Structural.Ism.Api_3_0;

using ECObjects = Bentley.ECObjects;
using Instance = Bentley.ECObjects.Instance;
using Schema = Bentley.ECObjects.Schema;
using Persistence = Bentley.EC.Persistence;

namespace Bentley.Structural.Ism.ApiImp
{
    //! <summary>
    //! A type of shear connector described by Ord/Prot/Place/Has Schema
    //! </summary>
    public class IsmShearStudZone : IsmSubObject,
        Api_5_0.IIsmShearStudZone,
        Api_4_0.IIsmShearStudZone,
        Api_3_0.IIsmShearStudZone
    {
        #region Class Initialization

        /// <summary>
        /// Shared by all instances and filled once by the static constructor; PropertyHolderInfo
        /// hands it to the base class for property lookups.
        /// </summary>
        protected static IsmPropertyHolderInfo s_propertyHolderInfo;

        static IsmShearStudZone()
        {
            // Runs before the first use of the class, so the property names are registered before
            // any instance calls GetProperty or SetProperty.
            s_propertyHolderInfo = new IsmPropertyHolderInfo(Api_5_0.IsmObjectType.ShearStudZone, "IsmShearStudZone");
            InitializePropertyHolderInfo(s_propertyHolderInfo);
        }

        //! <summary>
        //! Call this method in your static initialization block to initialize the property infrastructure.
        //! </summary>
        //! <seealso cref="InitializePropertyHolderInfo" />
        public static void InitializeClass()
        {
        }

        /// <summary>
        /// The base registration runs first so that inherited properties such as Name are known as
        /// well as the ones added here.
        /// </summary>
        protected static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
        {
            IsmSubObject.InitializePropertyHolderInfo(info);

            // Each name registered here must match the string used by the getters and setters
            // below, or reads and writes will not find the property. All are available from API V2
            // through V5.
            info.AddEcIntProperty("Index", Api.V2, Api.V5, PropertyEditability.Readable);
            info.AddEcIntProperty("StudCount", Api.V2, Api.V5, PropertyEditability.Editable);
            // The last argument is the unit category the value is stored in; the three length
            // properties use "L" and the tensile strength uses "F_PER_L2".
            info.AddEcDoubleProperty("StudDiameter", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty("StudLength", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            info.AddEcDoubleProperty("StudTensileStrength", Api.V2, Api.V5, PropertyEditability.Editable, "F_PER_L2");
            info.AddEcDoubleProperty("ZoneLength", Api.V2, Api.V5, PropertyEditability.Editable, "L");
            // Member is a required reference to an IsmCurveMember, and HasRequiredRelationships
            // reports false while it is missing.
            info.AddForwardReferenceProperty("Member", Api.V2, Api.V5, typeof(IsmCurveMember), PropertyEditability.Readable, ReferenceRequirement.Required);
        }

        #endregion Class Initialization

        /// <summary>
        /// Wraps an existing EC instance belonging to the given model; the properties are set
        /// later.
        /// </summary>
        public IsmShearStudZone(Instance.IECInstance ecInstance, IsmModel ismModel) : base(ecInstance, ismModel)
        {
        }

        protected override IsmPropertyHolderInfo PropertyHolderInfo()
        {
            return s_propertyHolderInfo;
        }

        /// <summary>
        /// Expects references[0] to be an IsmCurveMember or null and references[1] to be a boxed
        /// int. An array with fewer than two items, a wrong type or a null index throws on the cast
        /// or unboxing.
        /// </summary>
        public override void InitializeReferences(object[] references)
        {
            IsmCurveMember member = (IsmCurveMember)references[0];
            ForceSetProperty("Member", member);

            int index = (int)references[1];
            ForceSetProperty("Index", index);
        }

        /// <summary>
        /// A zone is only complete when it is attached to a curve member.
        /// </summary>
        public override bool HasRequiredRelationships
        {
            get
            {
                if (null == Member)
                    return false;

                return true;
            }
        }
        public override void StandardsCheck(IsmStandardsCheckResults checkResults)
        {
            // Runs the inherited checks first, then adds the checks for this zone.
            base.StandardsCheck(checkResults);
            // Compute units...
            double mmToApi = IsmUnitConverter.MillimetersToApi(1.0);
            double mpaToApi = IsmUnitConverter.MPaToApi(1.0);
            // Properties
            checkResults.CheckNonNull("StudCount.Required", this, StudCount, "StudCount must be set.");
            checkResults.CheckRange("StudLength.Range", this, StudLength, 25.0 * mmToApi, 500.0 * mmToApi, "StudLength is outside of expected range (warning only)");
            checkResults.CheckRange("StudTensileStrength.Range", this, StudTensileStrength, 200.0 * mpaToApi, 1500.0 * mpaToApi, "StudTensileStrength is outside of expected range (warning only)");
            checkResults.CheckRange("StudDiameter.Range", this, StudDiameter, 5.0 * mmToApi, 50.0 * mmToApi, "StudDiameter is outside of expected range (warning only)");
        }
        #region Api_5_0.IIsmShearStudZone

        //! <summary>
        //! Index
        //! </summary>
        public int Index
        {
            get
            {
                // An unset Index reads as 0, which cannot be told apart from a stored 0.
                int? index = (int?)GetProperty("Index");
                return index ?? 0;
            }
        }
        //! <summary>
        //! Member
        //! </summary>
        public IsmCurveMember Member
        {
            get
            {
                // Returns null until InitializeReferences has set the member.
                return (IsmCurveMember)GetProperty("Member");
            }
        }
        //! <summary>
        //! StudCount
        //! </summary>
        public int? StudCount
        {
            get
            {
                // Null means unset, which StandardsCheck reports as an error.
                return (int?)GetProperty("StudCount");
            }
            set
            {
                SetProperty("StudCount", value);
            }
        }
        //! <summary>
        //! StudDiameter
        //! </summary>
        public double? StudDiameter
        {
            get
            {
                return (double?)GetProperty("StudDiameter");
            }
            set
            {
                SetProperty("StudDiameter", value);
            }
        }
        //! <summary>
        //! StudLength
        //! </summary>
        public double? StudLength
        {
            get
            {
                return (double?)GetProperty("StudLength");
            }
            set
            {
                SetProperty("StudLength", value);
            }
        }
        //! <summary>
        //! StudTensileStrength
        //! </summary>
        public double? StudTensileStrength
        {
            get
            {
                return (double?)GetProperty("StudTensileStrength");
            }
            set
            {
                SetProperty("StudTensileStrength", value);
            }
        }
        //! <summary>
        //! ZoneLength
        //! </summary>
        public double? ZoneLength
        {
            get
            {
                return (double?)GetProperty("ZoneLength");
            }
            set
            {
                SetProperty("ZoneLength", value);
            }
        }

        #endregion
        /// <summary>
        /// Exchanges the five stud and zone values and the Name between two zones, while Index and
        /// Member stay with each zone, so the contents move between positions without moving the
        /// zones themselves. Passing the same zone returns at once, and a null otherZone throws on
        /// the first read. Each assignment goes through SetProperty.
        /// </summary>
        public void SwapProperties(IsmShearStudZone otherZone)
        {
            if (otherZone == this)
                return;
            // Each value is saved to a temporary before it is overwritten, so nothing is lost when
            // the pair is exchanged; a null value is swapped like any other.
            int? tempCount = this.StudCount;
            this.StudCount = otherZone.StudCount;
            otherZone.StudCount = tempCount;

            double? tempStudDia = this.StudDiameter;
            this.StudDiameter = otherZone.StudDiameter;
            otherZone.StudDiameter = tempStudDia;

            double? tempStudLength = this.StudLength;
            this.StudLength = otherZone.StudLength;
            otherZone.StudLength = tempStudLength;

            double? tempStudTensile = this.StudTensileStrength;
            this.StudTensileStrength = otherZone.StudTensileStrength;
            otherZone.StudTensileStrength = tempStudTensile;

            double? tempZoneLength = this.ZoneLength;
            this.ZoneLength = otherZone.ZoneLength;
            otherZone.ZoneLength = tempZoneLength;

            string tempName = this.Name;
            this.Name = otherZone.Name;
            otherZone.Name = tempName;

        }

        #region Explicit Api_3_0.IIsmShearStudZone
        /// <summary>
        /// The explicit version 3 members forward to the public properties above, so all interface
        /// versions share one set of stored values.
        /// </summary>
        int Api_3_0.IIsmShearStudZone.Index
        {
            get { return Index; }

        }
        /// <summary>
        /// The public IsmCurveMember is returned as the version 3 interface type.
        /// </summary>
        Api_3_0.IIsmCurveMember Api_3_0.IIsmShearStudZone.Member
        {
            get { return Member; }
        }
        int? Api_3_0.IIsmShearStudZone.StudCount
        {
            get { return StudCount; }
            set { StudCount = value; }
        }
        double? Api_3_0.IIsmShearStudZone.StudDiameter
        {
            get { return StudDiameter; }
            set { StudDiameter = value; }
        }
        double? Api_3_0.IIsmShearStudZone.StudLength
        {
            get { return StudLength; }
            set { StudLength = value; }
        }
        double? Api_3_0.IIsmShearStudZone.StudTensileStrength
        {
            get { return StudTensileStrength; }
            set { StudTensileStrength = value; }
        }
        double? Api_3_0.IIsmShearStudZone.ZoneLength
        {
            get { return ZoneLength; }
            set { ZoneLength = value; }
        }

        #endregion

        #region Explicit Api_4_0.IIsmShearStudZone
        /// <summary>
        /// The version 4 members forward to the same public properties as version 3.
        /// </summary>
        int Api_4_0.IIsmShearStudZone.Index
        {
            get { return Index; }

        }
        Api_4_0.IIsmCurveMember Api_4_0.IIsmShearStudZone.Member
        {
            get { return Member; }
        }
        int? Api_4_0.IIsmShearStudZone.StudCount
        {
            get { return StudCount; }
            set { StudCount = value; }
        }
        double? Api_4_0.IIsmShearStudZone.StudDiameter
        {
            get { return StudDiameter; }
            set { StudDiameter = value; }
        }
        double? Api_4_0.IIsmShearStudZone.StudLength
        {
            get { return StudLength; }
            set { StudLength = value; }
        }
        double? Api_4_0.IIsmShearStudZone.StudTensileStrength
        {
            get { return StudTensileStrength; }
            set { StudTensileStrength = value; }
        }
        double? Api_4_0.IIsmShearStudZone.ZoneLength
        {
            get { return ZoneLength; }
            set { ZoneLength = value; }
        }

        #endregion

        #region Explicit Api_5_0.IIsmShearStudZone
        /// <summary>
        /// The version 5 members also forward to the public properties, so a value set through any
        /// version reads the same through all of them.
        /// </summary>
        int Api_5_0.IIsmShearStudZone.Index
        {
            get { return Index; }

        }
        Api_5_0.IIsmCurveMember Api_5_0.IIsmShearStudZone.Member
        {
            get { return Member; }
        }
        int? Api_5_0.IIsmShearStudZone.StudCount
        {
            get { return StudCount; }
            set { StudCount = value; }
        }
        double? Api_5_0.IIsmShearStudZone.StudDiameter
        {
            get { return StudDiameter; }
            set { StudDiameter = value; }
        }
        double? Api_5_0.IIsmShearStudZone.StudLength
        {
            get { return StudLength; }
            set { StudLength = value; }
        }
        double? Api_5_0.IIsmShearStudZone.StudTensileStrength
        {
            get { return StudTensileStrength; }
            set { StudTensileStrength = value; }
        }
        double? Api_5_0.IIsmShearStudZone.ZoneLength
        {
            get { return ZoneLength; }
            set { ZoneLength = value; }
        }

        #endregion
    };
} // namespace Bentley.Structural.Ism.ApiImp
