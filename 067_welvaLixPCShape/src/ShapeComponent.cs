/*
 * Models one leg of a shape as a mutable object that COM clients and the surrounding shape code
 * drive through properties and methods. Persisted values live in a typed dataset row. The leg
 * name, length, key-in and dimension type live in a Dimension object, and per-leg flags and
 * coordinates live in two collections; several setters write through to more than one of these so
 * they stay in step. ScaleToLength picks a routine by element type that rewrites Coords from
 * Length, from rule equations looked up among sibling components, and from the graphics helper's
 * angle and rotation calls. The hook and radius routines turn a leg by how far its base leg's
 * tangent moved between OrigCoords and Coords, so base legs must be scaled before the legs
 * attached to them, while the bounds methods grow the graphics object's BoundingCube.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using welvaLix.PC.Framework;
using welvaLix.PC.Shape.DAL;
using Microsoft.VisualBasic.CompilerServices;

namespace welvaLix.PC.Shape
{
    /// <summary>
    /// Registers the class for COM with no automatically generated class interface, so COM clients
    /// reach its members only through the nested _ShapeComponent dispatch interface declared at the
    /// bottom; the IComparable implementation lets .NET callers sort components with the leg
    /// ordering defined in CompareTo.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid(ShapeComponent.ClassId)]
    [ComClass(ShapeComponent.ClassId, ShapeComponent.InterfaceId, ShapeComponent.EventsId)]
    public class ShapeComponent : ShapeComponent._ShapeComponent, IComparable
    {
        #region "  COM GUIDs  "
        /// <summary>
        /// These three constants feed the Guid and ComClass attributes above and the interface's
        /// Guid below; changing any value changes the identity that registered COM clients bind to,
        /// so they must stay fixed once published.
        /// </summary>
        public const string ClassId = "B63C2536-3F80-4f47-8016-B01FF2C67371";
        public const string InterfaceId = "E801F5AE-7A7E-41af-BF42-629F24800097";
        public const string EventsId = "8170F3AD-E3FD-47d6-B14F-B29FC1E7DC82";
        #endregion

        #region "  Members  "
        /// <summary>
        /// Backing row for the persisted fields: ShpNameKey, ElemType, Base, the justification and
        /// arrow strings, WitnessPlane, arc angle, radius and direction all read and write straight
        /// through it, and LegName, KeyIn and DimType are copied into it by their setters as well.
        /// </summary>
        private ShapeDS.tasShapeCompRow m_ShapeCompData;
        /// <summary>
        /// Holds the leg's name, length, key-in text and dimension type; LegName and Length are
        /// read from here rather than from the row, and get_DisplayLength formats the length held
        /// here.
        /// </summary>
        private welvaLix.PC.Common.Dimension.Dimension m_dim;
        private welvaLix.PC.Shape.Collections.FlagCollection objFlags;
        private welvaLix.PC.Shape.Collections.CoordinateCollection objCoords;
        /// <summary>
        /// Reference geometry kept beside Coords: ScaleFactor, the tangent-vector helpers when
        /// called with "O", and ConvertPointsToRelative all compare the current coordinates against
        /// these.
        /// </summary>
        private welvaLix.PC.Shape.Collections.CoordinateCollection objOrigCoords;
        private int intBaseLegNum;
        /// <summary>
        /// Snapshot of the row's arc angle and radius taken by the row constructor; later changes
        /// to DwgArcAngle or DwgArcRadius do not touch these two fields.
        /// </summary>
        private int intOrigDwgArcAngle;
        private double dOrigDwgArcRadius;
        /// <summary>
        /// Display and UML text exist only in memory and are never written to the row.
        /// </summary>
        private string strDisplay;
        private string strUML;
        private int intSavedMMLength;
        private int m_PinSz;
        private double m_BarDiam;
        /// <summary>
        /// When this array is non-null it changes behaviour elsewhere: GetLegDisplayFlag returns
        /// true as soon as it holds a Line, GetDimDisplayFlag returns true as soon as it holds a
        /// Text, and CheckBounds measures only these elements when at least one is present.
        /// </summary>
        private SimpleElement[] m_SimpleElements;
        private Shape m_Owner;
        /// <summary>
        /// Backing value for Calculated; Copy transfers it and no other code here sets it.
        /// </summary>
        private bool bCalculated;
        #endregion

        #region "  Constructors  "
        /// <summary>
        /// Builds an empty leg. NewtasShapeCompRow only creates the row and it is never added to
        /// the temporary table, so the row stays detached and starts with that table's column
        /// defaults. The dimension name starts empty, Display starts empty and UML defaults to "I".
        /// </summary>
        public ShapeComponent()
        {
            ShapeDS.tasShapeCompDataTable oTbl = new ShapeDS.tasShapeCompDataTable();
            this.m_ShapeCompData = oTbl.NewtasShapeCompRow();
            oTbl.Dispose();

            this.m_dim = new welvaLix.PC.Common.Dimension.Dimension();
            this.m_dim.Name = "";

            this.objFlags = new Collections.FlagCollection();
            this.objCoords = new Collections.CoordinateCollection();
            this.objOrigCoords = new Collections.CoordinateCollection();

            this.strDisplay = "";
            this.strUML = "I";
        }

        /// <summary>
        /// Copy constructor: sets up the same fresh, detached row and empty collections as the
        /// default constructor and then delegates to Copy, which replaces the coordinates and flags
        /// with new objects built from the source's and assigns each property in turn. Fields that
        /// Copy does not assign, such as Owner, BaseLegNum, PinSz, BarDiam and SimpleElements, keep
        /// their defaults.
        /// </summary>
        public ShapeComponent(ShapeComponent ShapeComp)
        {

            ShapeDS.tasShapeCompDataTable oTbl = new ShapeDS.tasShapeCompDataTable();
            this.m_ShapeCompData = oTbl.NewtasShapeCompRow();
            oTbl.Dispose();

            this.m_dim = new welvaLix.PC.Common.Dimension.Dimension();

            this.objFlags = new Collections.FlagCollection();
            this.objCoords = new Collections.CoordinateCollection();
            this.objOrigCoords = new Collections.CoordinateCollection();

            this.strDisplay = "";
            this.strUML = "I";
            this.Copy(ShapeComp);
        }

        /// <summary>
        /// Wraps an existing row instead of creating one, so every later setter that writes to the
        /// row changes that caller-supplied row. Only the leg name is loaded into the Dimension
        /// object here; Length, KeyIn and DimType keep the Dimension's own initial values until
        /// they are set.
        /// </summary>
        public ShapeComponent(ShapeDS.tasShapeCompRow ShapeCompRow)
        {
            this.m_dim = new welvaLix.PC.Common.Dimension.Dimension();
            this.objFlags = new welvaLix.PC.Shape.Collections.FlagCollection();
            this.objCoords = new welvaLix.PC.Shape.Collections.CoordinateCollection();
            this.objOrigCoords = new welvaLix.PC.Shape.Collections.CoordinateCollection();
            this.strDisplay = "";
            this.strUML = "I";

            //Set comp data row reference
            this.m_ShapeCompData = ShapeCompRow;
            //Get row    
            var oRow = ShapeCompRow;

            //Set Dim object
            this.m_dim.Name = ShapeCompRow.LegName;

            //Set display, uml
            this.Display = "1";
            // Rows loaded this way start with Display "1", whereas the other constructors leave it
            // empty.
            this.UML = "I";

            //Save orig arcangle and radius
            this.intOrigDwgArcAngle = oRow.DwgArcAngle;
            // Captures the stored arc angle and radius before any scaling routine rewrites
            // DwgArcAngle or DwgArcRadius.
            this.dOrigDwgArcRadius = oRow.DwgArcRadius;

            //setup collections
            this.Flags = new welvaLix.PC.Shape.Collections.FlagCollection(this.Flags);
            this.Coords = new welvaLix.PC.Shape.Collections.CoordinateCollection(this.Coords);
            // OrigCoords is built from Coords rather than from the previous OrigCoords, so both
            // start from the same contents.
            this.OrigCoords = new welvaLix.PC.Shape.Collections.CoordinateCollection(this.Coords);
            oRow = null;
        }
        #endregion "  Constructors  end"

        #region "  Properties"

        protected internal Shape Owner //Optional Prop = Optional for COM
        {
            get
            {
                return this.m_Owner;
            }
            set
            {
                this.m_Owner = value;
            }
        }

        /// <summary>
        /// Swapping the row redirects every row-backed property to the new row at once; the
        /// Dimension object, the flags and the coordinates are not refreshed from it, so LegName
        /// and Length keep their previous values.
        /// </summary>
        protected internal ShapeDS.tasShapeCompRow ComponentDataRow
        {
            get
            {
                return this.m_ShapeCompData;
            }
            set
            {
                this.m_ShapeCompData = value;
            }
        }

        public int ShpNameKey
        {
            get
            {
                return this.m_ShapeCompData.ShpNameKey;
            }
            set
            {
                // Writes the value normalised by Utilities.vIntKey to the row, then to every flag
                // and every coordinate, so after a set the leg and all its child records carry the
                // same key; each child gets the normalised value, not the raw argument.
                this.m_ShapeCompData.ShpNameKey = Utilities.vIntKey(value);
                //Update flags collection
                foreach (ShapeFlag oFlag in this.Flags)
                {
                    oFlag.ShpNameKey = Utilities.vIntKey(value);
                }

                //Update coords collection
                foreach (ShapeCoordinate oCoord in this.Coords)
                {
                    oCoord.ShpNameKey = Utilities.vIntKey(value);
                }
            } 
        }

        /// <summary>
        /// Read from the Dimension object; the setter writes the name there, then to the row, to
        /// every flag, to every coordinate and to the coordinate collection itself, so all five
        /// agree after a rename.
        /// </summary>
        public string LegName
        {
            get
            {
                return Utilities.vTStr(this.m_dim.Name);
            }
            set
            {
                //Update dim
                this.m_dim.Name = value;
                //update database
                this.m_ShapeCompData.LegName = Utilities.vTStr(this.m_dim.Name);

                //Update flags collection
                foreach (ShapeFlag oFlag in this.Flags)
                    oFlag.LegName = Utilities.vTStr(value);

                //Update coords collection
                foreach (ShapeCoordinate oCoord in this.Coords)
                    oCoord.LegName = Utilities.vTStr(value);
                // The collection-level LegName receives the raw value, while the row, flags and
                // coordinates receive the Utilities.vTStr form.
                this.Coords.LegName = value;
            }
        }

        public string ElemType
        {
            get
            {
                return Utilities.vTStr(this.m_ShapeCompData.ElemType);
            }
            set
            {
                // Leading and trailing spaces are stripped before validation, so the value must
                // not be null. Any string that is not one of the listed ShapeModes constants,
                // including an empty one, is stored as ShapeModes.Straight instead, so a value
                // written through this setter is always one of the known element types.
                value = value.Trim(" ".ToCharArray());

                switch (value)
                {
                    case ShapeModes.DiagWitness:
                    case ShapeModes.EndPrep:
                    case ShapeModes.FreeFormIn:
                    case ShapeModes.FreeFormOut:
                    case ShapeModes.FreeFormSlope:
                    case ShapeModes.FreeFormText:
                    case ShapeModes.GraphicOnly:
                    case ShapeModes.Hook135:
                    case ShapeModes.Hook180:
                    case ShapeModes.Hook90:
                    case ShapeModes.Radius:
                    case ShapeModes.RadiusWitness:
                    case ShapeModes.RectangularSpiral:
                    case ShapeModes.Slope:
                    case ShapeModes.Spiral:
                    case ShapeModes.Straight:
                    case ShapeModes.T3:
                    case ShapeModes.UBar:
                    case ShapeModes.Witness:
                    case ShapeModes.Witness2P:
                    case ShapeModes.WitnessNoLeg:
                    case ShapeModes.ArcedWitness:
                        break;
                    default:
                        value = ShapeModes.Straight;
                        break;
                }

                this.m_ShapeCompData.ElemType = value;
            }
        }

        public string Base
        {
            get
            {
                return Utilities.vTStr(this.m_ShapeCompData.Base);
            }
            set
            {
                this.m_ShapeCompData.Base = Utilities.vTStr(value);
            }
        }

        /// <summary>
        /// Held only in memory; neither the row nor Copy touches it.
        /// </summary>
        public int BaseLegNum
        {
            get
            {
                return this.intBaseLegNum;
            }
            set
            {
                this.intBaseLegNum = value;
            }
        }

        public string DimJustifyHorz
        {
            get
            {
                return Utilities.vTStr(this.m_ShapeCompData.DimJustifyHorz);
            }
            set
            {
                this.m_ShapeCompData.DimJustifyHorz = Utilities.vTStr(value);
            }
        }

        public string DimJustifyVert
        {
            get
            {
                return Utilities.vTStr(this.m_ShapeCompData.DimJustifyVert);
            }
            set
            {
                this.m_ShapeCompData.DimJustifyVert = Utilities.vTStr(value);
            }
        }

        public string Arrows
        {
            get
            {
                return Utilities.vTStr(this.m_ShapeCompData.Arrows);
            }
            set
            {
                this.m_ShapeCompData.Arrows = Utilities.vTStr(value);
            }
        }

        public string WitnessPlane
        {
            get
            {
                return Utilities.vTStr(this.m_ShapeCompData.WitnessPlane);
            }
            set
            {
                this.m_ShapeCompData.WitnessPlane = Utilities.vTStr(value);
            }
        }

        /// <summary>
        /// Arc angle stored in the row as a whole number; ScaleRadiusLeg and ScaleT3Leg rewrite it
        /// from the leg length, and CheckBounds passes it to the arc sampling for Hook135, Hook180,
        /// Radius, UBar and ArcedWitness legs.
        /// </summary>
        public int DwgArcAngle
        {
            get
            {
                return this.m_ShapeCompData.DwgArcAngle;
            }
            set
            {
                this.m_ShapeCompData.DwgArcAngle = value;
            }
        }

        /// <summary>
        /// In-memory only; set from the row by the row constructor and by Copy, never by the
        /// scaling routines.
        /// </summary>
        public int OrigDwgArcAngle
        {
            get
            {
                return this.intOrigDwgArcAngle;
            }
            set
            {
                this.intOrigDwgArcAngle = value;
            }
        }

        public double DwgArcRadius
        {
            get
            {
                return this.m_ShapeCompData.DwgArcRadius;
            }
            set
            {
                // The radius is rounded to a whole number before it is stored, so the getter never
                // returns a fraction. Math.Round rounds halves to even, so 7.5 is stored as 8 and
                // 6.5 as 6, and a T3 diameter of 25 gives a radius of 12.5 that is stored as 12.
                this.m_ShapeCompData.DwgArcRadius = (int)Math.Round(value);
            }
        }

        /// <summary>
        /// In-memory companion to the row-backed radius; the row constructor fills it from the row.
        /// </summary>
        public double OrigDwgArcRadius
        {
            get
            {
                return this.dOrigDwgArcRadius;
            }
            set
            {
                this.dOrigDwgArcRadius = value;
            }
        }

        public double DwgArcRadius2
        {
            get //Optional Prop = Optional for COM
            {
                // Derived and read-only: always three more than the stored radius, so a stored
                // radius of 20 gives 23.
                return this.DwgArcRadius + 3d;
            }
        }

        public welvaLix.PC.Shape.Graphics.DirectionConstants Direction
        {
            get
            {
                // Direction is kept in the row as an int and cast back on read; the scaling
                // routines turn it into an angle sign through Draw.GetDirectionAngleMultiplier.
                return (welvaLix.PC.Shape.Graphics.DirectionConstants)(this.m_ShapeCompData.ArcDirection);
            }
            set
            {
                this.m_ShapeCompData.ArcDirection = System.Convert.ToInt32(value);
            }
        }

        public string Display
        {
            get
            {
                return Utilities.vTStr(this.strDisplay);
            }
            set
            {
                this.strDisplay = Utilities.vTStr(value);
            }
        }

        public string KeyIn
        {
            get
            {
                // A Dimension whose KeyIn was never set yields an empty string here rather than
                // null.
                if (this.m_dim.KeyIn == null)
                    return "";
                else
                    return Utilities.vTStr(this.m_dim.KeyIn);
            }
            set
            {
                // The normalised key-in is written to the Dimension first and then copied from it
                // into the row, so both hold the same text.
                this.m_dim.KeyIn = Utilities.vTStr(value);
                this.m_ShapeCompData.KeyIn = this.m_dim.KeyIn;
            }
        }


        public welvaLix.PC.Common.Dimension.DimensionType DimType
        {
            get
            {
                return this.m_dim.DimType;
            }
            set // Optional Prop = Optional for COM
            {
                // The row stores the enum's integer value.
                this.m_dim.DimType = value;
                this.m_ShapeCompData.DimType = (int)m_dim.DimType;
            }
        }

        /// <summary>
        /// Length lives only in the Dimension object; every scaling routine reads it as the target
        /// size of the leg, and GetLegDisplayFlag treats zero or negative as an empty leg in its
        /// length-checking modes.
        /// </summary>
        public int Length
        {
            get
            {
                return this.m_dim.Length;
            }
            set
            {
                this.m_dim.Length = value;
            }
        }

        /// <summary>
        /// The length text depends on the current UML value, which is passed through to the
        /// Dimension's formatter along with the fraction option.
        /// </summary>
        public string get_DisplayLength(bool QtrsAsFractions = false)
        {
            return Utilities.vTStr(this.m_dim.get_DisplayLength(this.UML, QtrsAsFractions));
        }

        /// <summary>
        /// Unit text kept in memory; the constructors default it to "I" and Clear sets it empty.
        /// </summary>
        public string UML
        {
            get
            {
                return Utilities.vTStr(this.strUML);
            }
            set
            {
                this.strUML = Utilities.vTStr(value);
            }
        }

        public int SavedMMLength
        {
            get
            {
                return this.intSavedMMLength;
            }
            set
            {
                this.intSavedMMLength = value;
            }
        }

        /// <summary>
        /// Together with BarDiam this feeds ScaleHook135or180, which sets the drawing radius to
        /// PinSz / 2 + BarDiam; for example PinSz 48 and BarDiam 16 give 40.
        /// </summary>
        public int PinSz //Optional Prop = Optional for COM
        {
            get
            {
                return this.m_PinSz;
            }
            set
            {
                this.m_PinSz = value;
            }
        }

        public double BarDiam //Optional Prop = Optional for COM
        {
            get
            {
                return this.m_BarDiam;
            }
            set
            {
                this.m_BarDiam = value;
            }
        }

        public SimpleElement[] SimpleElements //Optional Prop = Optional for COM
        {
            get
            {
                return this.m_SimpleElements;
            }
            set
            {
                this.m_SimpleElements = value;
            }
        }

        /// <summary>
        /// The critical state is not a field but a "Crit" ShapeFlag in Flags; it reads true only
        /// when such a flag exists and its FlagValue is exactly 1, so a missing flag or any other
        /// value reads false.
        /// </summary>
        public bool IsCritical
        {
            get
            {
                ShapeFlag oCrit = this.Flags.GetCritical();
                //Check null reference
                if (oCrit == null)
                {
                    return false;
                }
                    
               return oCrit.FlagValue == 1;
            }
            set
            {
                // Setting true adds a new "Crit" flag stamped with the current LegName and
                // ShpNameKey when none exists, or forces the existing one to 1; setting false
                // removes an existing flag through Flags.Remove and does nothing when there is
                // none, so this setter never leaves a Crit flag holding 0.
                ShapeFlag oCrit = this.Flags.GetCritical();
                if (oCrit == null)
                {
                    if (value)
                    {
                        oCrit = new ShapeFlag();
                        oCrit.LegName = this.LegName;
                        oCrit.ShpNameKey = this.ShpNameKey;
                        oCrit.FlagType = "Crit";
                        oCrit.FlagValue = 1;
                        this.Flags.Add(oCrit);
                        oCrit = null;
                    }
                }
                else
                {
                    if (value)
                        oCrit.FlagValue = 1;
                    else
                        this.Flags.Remove(oCrit);
                }
            }
        }

        /// <summary>
        /// Same pattern as IsCritical, backed by the "Req" flag that Flags.GetRequired finds; true
        /// only when that flag exists with FlagValue 1.
        /// </summary>
        public bool IsRequired
        {
            get
            {
                ShapeFlag oCrit = this.Flags.GetRequired();
                //Check null reference
                if (oCrit == null)
                    return false;
                else
                    return oCrit.FlagValue == 1;
            }
            set
            {
                // Adds a "Req" flag with the current leg name and key when turned on and none
                // exists, sets an existing one to 1, and removes it through Flags.Remove when
                // turned off.
                ShapeFlag oCrit = this.Flags.GetRequired();
                if (oCrit == null)
                {
                    if (value)
                    {
                        oCrit = new ShapeFlag();
                        oCrit.LegName = this.LegName;
                        oCrit.ShpNameKey = this.ShpNameKey;
                        oCrit.FlagType = "Req";
                        oCrit.FlagValue = 1;
                        this.Flags.Add(oCrit);
                        oCrit = null;
                    }
                }
                else
                {
                    if (value)
                        oCrit.FlagValue = 1;
                    else
                        this.Flags.Remove(oCrit);
                }
            }
        }

        /// <summary>
        /// Same pattern backed by the "RunOut" flag from Flags.GetRunOut; true only when that flag
        /// holds 1.
        /// </summary>
        public bool IsRunOut
        {
            get
            {
                ShapeFlag oCrit = this.Flags.GetRunOut();
                //Check null reference
                if (oCrit == null)
                    return false;
                else
                    return oCrit.FlagValue == 1;
            }
            set
            {
                // Adds, updates or removes the "RunOut" flag exactly as the IsCritical setter
                // handles its flag.
                ShapeFlag oCrit = this.Flags.GetRunOut();
                if (oCrit == null)
                {
                    if (value)
                    {
                        oCrit = new ShapeFlag();
                        oCrit.LegName = this.LegName;
                        oCrit.ShpNameKey = this.ShpNameKey;
                        oCrit.FlagType = "RunOut";
                        oCrit.FlagValue = 1;
                        this.Flags.Add(oCrit);
                        oCrit = null;
                    }
                }
                else
                {
                    if (value)
                        oCrit.FlagValue = 1;
                    else
                        this.Flags.Remove(oCrit);
                }
            }
        }

        /// <summary>
        /// Replacing the collection does not restamp its flags with this leg's name or key, unlike
        /// the Coords setter below.
        /// </summary>
        public welvaLix.PC.Shape.Collections.FlagCollection Flags
        {
            get
            {
                return this.objFlags;
            }
            set
            {
                this.objFlags = value;
            }
        }

        public welvaLix.PC.Shape.Collections.CoordinateCollection Coords
        {
            get
            {
                return this.objCoords;
            }
            set
            {
                // When a non-null collection is assigned it is stamped with this leg's current
                // ShpNameKey and LegName; only the collection's own values are set here, not those
                // of the coordinates inside it.
                this.objCoords = value;
                if (value != null)
                {
                    this.objCoords.ShpNameKey = this.ShpNameKey;
                    this.objCoords.LegName = this.LegName;
                }
            }
        }

        public welvaLix.PC.Shape.Collections.CoordinateCollection OrigCoords
        {
            get
            {
                return this.objOrigCoords;
            }
            set
            {
                this.objOrigCoords = value;
                if (value != null)
                {
                    this.objCoords.ShpNameKey = this.ShpNameKey;
                    this.objCoords.LegName = this.LegName;
                }
            }
        }

        public bool HasLeader
        {
            get
            {
                // True only when the first leader point exists and none of the nine coordinates of
                // the three leader points equals 9999; for example a second leader point with Z =
                // 9999 makes it false. The second and third points are read without a null check,
                // so they are expected to exist whenever the first one does.
                welvaLix.PC.Shape.Graphics.Point ptLdr1 = this.Coords.GetLdr1();
                welvaLix.PC.Shape.Graphics.Point ptLdr2 = this.Coords.GetLdr2();
                welvaLix.PC.Shape.Graphics.Point ptLdr3 = this.Coords.GetLdr3();

                if (ptLdr1 == null)
                    return false;
                else
                    return ptLdr1.X != 9999 && ptLdr1.Y != 9999 && ptLdr1.Z != 9999 &&
                            ptLdr2.X != 9999 && ptLdr2.Y != 9999 && ptLdr2.Z != 9999 &&
                            ptLdr3.X != 9999 && ptLdr3.Y != 9999 && ptLdr3.Z != 9999;
            }
        }

        /// <summary>
        /// Backed by a "DspElem" flag and true only when that flag exists with value 1;
        /// GetLegDisplayFlag reads it both to hide the leg and as a condition of its final
        /// free-form override.
        /// </summary>
        public bool DspElem
        {
            get
            {
                ShapeFlag oFlag = this.Flags.GetDspElem();
                //Check null reference
                if (oFlag == null)
                {
                    return false;
                }
                    
                return oFlag.FlagValue == 1;
            }
            set
            {
                // Turning it on creates the flag with the current leg name and key or sets the
                // existing one to 1; turning it off deletes it through Flags.Delete, whereas the
                // IsCritical family uses Flags.Remove.
                ShapeFlag oFlag = this.Flags.GetDspElem();
                if (oFlag == null)
                {
                    if (value)
                    {
                        oFlag = new ShapeFlag();
                        oFlag.FlagType = "DspElem";
                        oFlag.LegName = this.LegName;
                        oFlag.ShpNameKey = this.ShpNameKey;
                        oFlag.FlagValue = 1;
                        this.Flags.Add(oFlag);
                    }
                }
                else
                {
                    if (value)
                        oFlag.FlagValue = 1;
                    else
                        this.Flags.Delete(oFlag);
                }
            }
        }

        /// <summary>
        /// Backed by a "DspElemDim" flag; true only when it exists with value 1, and the setter
        /// adds, updates or deletes it the same way as DspElem.
        /// </summary>
        public bool DspElemDim
        {
            get
            {
                ShapeFlag oFlag = this.Flags.GetDspElemDim();
                //Check null reference
                if (oFlag == null)
                {
                    return false;
                }

                return oFlag.FlagValue == 1;
            }
            set
            {
                ShapeFlag oFlag = this.Flags.GetDspElemDim();
                if (oFlag == null)
                {
                    if (value)
                    {
                        oFlag = new ShapeFlag();
                        oFlag.FlagType = "DspElemDim";
                        oFlag.LegName = this.LegName;
                        oFlag.ShpNameKey = this.ShpNameKey;
                        oFlag.FlagValue = 1;
                        this.Flags.Add(oFlag);
                    }
                }
                else
                {
                    if (value)
                        oFlag.FlagValue = 1;
                    else
                        this.Flags.Delete(oFlag);
                }
            }
        }

        /// <summary>
        /// View-specific dimension flag "DspElemDimFront", returned by GetDimDisplayFlag for the XY
        /// plane and edited with the same create, set to 1 or delete rules.
        /// </summary>
        public bool DspElemDimFront
        {
            get
            {
                ShapeFlag oFlag = this.Flags.GetDspElemDimFront();
                //Check null reference
                if (oFlag == null)
                {
                    return false;
                }

                return oFlag.FlagValue == 1;
            }
            set
            {
                ShapeFlag oFlag = this.Flags.GetDspElemDimFront();
                if (oFlag == null)
                {
                    if (value)
                    {
                        oFlag = new ShapeFlag();
                        oFlag.FlagType = "DspElemDimFront";
                        oFlag.LegName = this.LegName;
                        oFlag.ShpNameKey = this.ShpNameKey;
                        oFlag.FlagValue = 1;
                        this.Flags.Add(oFlag);
                    }
                }
                else
                {
                    if (value)
                        oFlag.FlagValue = 1;
                    else
                        this.Flags.Delete(oFlag);
                }
            }
        }

        /// <summary>
        /// "DspElemDimTop" flag, returned by GetDimDisplayFlag for the XZ plane.
        /// </summary>
        public bool DspElemDimTop
        {
            get
            {
                ShapeFlag oFlag = this.Flags.GetDspElemDimTop();
                //Check null reference
                if (oFlag == null)
                {
                    return false;
                }

                return oFlag.FlagValue == 1;
            }
            set
            {
                ShapeFlag oFlag = this.Flags.GetDspElemDimTop();
                if (oFlag == null)
                {
                    if (value)
                    {
                        oFlag = new ShapeFlag();
                        oFlag.FlagType = "DspElemDimTop";
                        oFlag.LegName = this.LegName;
                        oFlag.ShpNameKey = this.ShpNameKey;
                        oFlag.FlagValue = 1;
                        this.Flags.Add(oFlag);
                    }
                }
                else
                {
                    if (value)
                        oFlag.FlagValue = 1;
                    else
                        this.Flags.Delete(oFlag);
                }
            }
        }

        /// <summary>
        /// "DspElemDimSide" flag, returned by GetDimDisplayFlag for the YZ, SL and SR planes.
        /// </summary>
        public bool DspElemDimSide
        {
            get
            {
                ShapeFlag oFlag = this.Flags.GetDspElemDimSide();
                //Check null reference
                if (oFlag == null)
                {
                    return false;
                }

                return oFlag.FlagValue == 1;
            }
            set
            {
                ShapeFlag oFlag = this.Flags.GetDspElemDimSide();
                if (oFlag == null)
                {
                    if (value)
                    {
                        oFlag = new ShapeFlag();
                        oFlag.FlagType = "DspElemDimSide";
                        oFlag.LegName = this.LegName;
                        oFlag.ShpNameKey = this.ShpNameKey;
                        oFlag.FlagValue = 1;
                        this.Flags.Add(oFlag);
                    }
                }
                else
                {
                    if (value)
                        oFlag.FlagValue = 1;
                    else
                        this.Flags.Delete(oFlag);
                }
            }
        }

        /// <summary>
        /// "DspElemDimIso" flag, returned by GetDimDisplayFlag for the IS and ISO planes.
        /// </summary>
        public bool DspElemDimIso
        {
            get
            {
                ShapeFlag oFlag = this.Flags.GetDspElemDimIso();
                //Check null reference
                if (oFlag == null)
                {
                    return false;
                }

                return oFlag.FlagValue == 1;
            }
            set
            {
                ShapeFlag oFlag = this.Flags.GetDspElemDimIso();
                if (oFlag == null)
                {
                    if (value)
                    {
                        oFlag = new ShapeFlag();
                        oFlag.FlagType = "DspElemDimIso";
                        oFlag.LegName = this.LegName;
                        oFlag.ShpNameKey = this.ShpNameKey;
                        oFlag.FlagValue = 1;
                        this.Flags.Add(oFlag);
                    }
                }
                else
                {
                    if (value)
                        oFlag.FlagValue = 1;
                    else
                        this.Flags.Delete(oFlag);
                }
            }
        }

        /// <summary>
        /// Backed by a "DspOnRpt" flag; reads true only when it exists with value 1, and the setter
        /// creates, sets or deletes it like the other display flags.
        /// </summary>
        public bool DspOnRpt
        {
            get
            {
                ShapeFlag oFlag = this.Flags.GetDspOnRpt();
                //Check null reference
                if (oFlag == null)
                {
                    return false;
                }

                return oFlag.FlagValue == 1;
            }
            set
            {
                ShapeFlag oFlag = this.Flags.GetDspOnRpt();
                if (oFlag == null)
                {
                    if (value)
                    {
                        oFlag = new ShapeFlag();
                        oFlag.FlagType = "DspOnRpt";
                        oFlag.LegName = this.LegName;
                        oFlag.ShpNameKey = this.ShpNameKey;
                        oFlag.FlagValue = 1;
                        this.Flags.Add(oFlag);
                    }
                }
                else
                {
                    if (value)
                        oFlag.FlagValue = 1;
                    else
                        this.Flags.Delete(oFlag);
                }
            }
        }

        /// <summary>
        /// "DspOnScrn" flag, handled with the same create, set to 1 or delete rules.
        /// </summary>
        public bool DspOnScrn
        {
            get
            {
                ShapeFlag oFlag = this.Flags.GetDspOnScrn();
                //Check null reference
                if (oFlag == null)
                {
                    return false;
                }

                return oFlag.FlagValue == 1;
            }
            set
            {
                ShapeFlag oFlag = this.Flags.GetDspOnScrn();
                if (oFlag == null)
                {
                    if (value)
                    {
                        oFlag = new ShapeFlag();
                        oFlag.FlagType = "DspOnScrn";
                        oFlag.LegName = this.LegName;
                        oFlag.ShpNameKey = this.ShpNameKey;
                        oFlag.FlagValue = 1;
                        this.Flags.Add(oFlag);
                    }
                }
                else
                {
                    if (value)
                        oFlag.FlagValue = 1;
                    else
                        this.Flags.Delete(oFlag);
                }
            }
        }

        /// <summary>
        /// "EnabOnScrn" flag, handled with the same create, set to 1 or delete rules.
        /// </summary>
        public bool EnabOnScrn
        {
            get
            {
                ShapeFlag oFlag = this.Flags.GetEnabOnScrn();
                //Check null reference
                if (oFlag == null)
                {
                    return false;
                }

                return oFlag.FlagValue == 1;
            }
            set
            {
                ShapeFlag oFlag = this.Flags.GetEnabOnScrn();
                if (oFlag == null)
                {
                    if (value)
                    {
                        oFlag = new ShapeFlag();
                        oFlag.FlagType = "EnabOnScrn";
                        oFlag.LegName = this.LegName;
                        oFlag.ShpNameKey = this.ShpNameKey;
                        oFlag.FlagValue = 1;
                        this.Flags.Add(oFlag);
                    }
                }
                else
                {
                    if (value)
                        oFlag.FlagValue = 1;
                    else
                        this.Flags.Delete(oFlag);
                }
            }
        }

        #endregion

        #region "  Methods"

        /// <summary>
        /// A non-blank WitnessPlane always wins. Otherwise the plane comes from the leg's
        /// displacement, end minus start: movement in X and Y gives XY, then X and Z gives XZ, then
        /// Y and Z gives YZ, tested in that order. For example start (0,0,0) to end (0,50,30) gives
        /// YZ, movement in all three axes gives XY because that test comes first, and movement
        /// along one axis or none falls back to XY.
        /// </summary>
        public string Plane(welvaLix.PC.Shape.Graphics.ShapeGraphics Draw)
        {
            welvaLix.PC.Shape.Graphics.Point ptWork = new welvaLix.PC.Shape.Graphics.Point(0, 0, 0);
            ptWork.Copy(this.Coords.GetEnd());
            ptWork.Minus(this.Coords.GetStart());

            //  Check witness plane for a value
            if (Strings.Trim(this.WitnessPlane) != string.Empty)
            {
                return this.WitnessPlane;
            }
            else if (ptWork.X != 0d & ptWork.Y != 0d) //  Moves in X and Y = XY plane
            {
                return "XY";
            }
            else if (ptWork.X != 0d & ptWork.Z != 0d) //  Moves in X and Z = XZ plane
            {
                return "XZ";
            }
            else if (ptWork.Y != 0d & ptWork.Z != 0d) //  Moves in Y and Z = YZ plane
            {
                return "YZ";
            }
            else
            {
                return "XY";
            }

        }

        /// <summary>
        /// Decides whether a leg is drawn in a given mode and plane. Any Line among SimpleElements
        /// makes it visible at once. Otherwise the draw mode chooses whether witness legs are
        /// hidden outright and whether empty legs are hidden, and modes not listed in the switch
        /// leave both checks off. The checks then clear the result one by one, and a final override
        /// restores FreeFormText and WitnessNoLeg legs. DrawMode and Plane are passed by reference
        /// but never changed.
        /// </summary>
        public bool GetLegDisplayFlag(ref welvaLix.PC.Shape.Graphics.DrawModeTypes DrawMode, ref string Plane)
        {
            bool bDisplayFlag = default;
            bool bInvisibleModeFlag = default;
            bool bLengthCheckFlag = default;
            bDisplayFlag = true;

            if (this.SimpleElements != null)
            {
                foreach (SimpleElement SimpleElem in this.SimpleElements)
                {
                    if (SimpleElem.ElemType == SimpleElemType.Line)
                    {
                        return true;
                    }
                }
            }

            switch (DrawMode)
            {
                //  FullPictureLegNamesUnRefined
                case welvaLix.PC.Shape.Graphics.DrawModeTypes.FullPictureLegNamesUnRefined:
                    // In this mode a leg whose WitnessPlane matches the requested plane, compared
                    // after upper-casing both, is shown immediately, bypassing the DspElem and
                    // length checks below.
                    if (string.Compare(Strings.UCase(this.WitnessPlane), Strings.UCase(Plane)) == 0)
                    {
                        return true;
                    }
                    bInvisibleModeFlag = false;
                    bLengthCheckFlag = false;
                    break;
                //  FullPictureLegNamesRefined
                case welvaLix.PC.Shape.Graphics.DrawModeTypes.FullPictureLegNamesRefined:
                    bInvisibleModeFlag = false;
                    bLengthCheckFlag = false;
                    break;
                //  PartialPictureLegLengthsRefined
                //  PartialPictureLegNamesRefined
                case welvaLix.PC.Shape.Graphics.DrawModeTypes.PartialPictureLegLengthsRefined:
                case welvaLix.PC.Shape.Graphics.DrawModeTypes.PartialPictureLegNamesRefined:
                    bInvisibleModeFlag = false;
                    bLengthCheckFlag = true;
                    break;
                //  ScaledPictureRefined
                case welvaLix.PC.Shape.Graphics.DrawModeTypes.ScaledPictureRefined:
                    bInvisibleModeFlag = true;
                    bLengthCheckFlag = true;
                    break;
            }


            //  Check Display on rpt
            if (!this.DspElem)
            {
                bDisplayFlag = false;
            }

            //  Check Invisible Witness legs
            if (bInvisibleModeFlag & ShapeModes.IsWitnessType(this.ElemType))
            {
                // In ScaledPictureRefined every witness-type leg is hidden, whatever its plane.
                bDisplayFlag = false;
            }

            //  Check witness Leg
            if (ShapeModes.IsWitnessType(this.ElemType) & (string.Compare(Strings.UCase(this.WitnessPlane), Strings.UCase(Plane)) != 0))
            {
                // Witness legs are only shown in their own plane: a witness leg with a different
                // or empty WitnessPlane is hidden in every mode. For example a witness with plane
                // "XZ" drawn in plane "xy" is hidden, while "xz" matches because both sides are
                // upper-cased.
                bDisplayFlag = false;
            }

            //  Check Zero length Leg
            if (bLengthCheckFlag & (this.Length <= 0 & this.ElemType != ShapeModes.GraphicOnly))
            {
                // In the partial and scaled modes a leg with Length 0 or less is hidden unless it
                // is GraphicOnly, which is kept regardless of length.
                bDisplayFlag = false;
            }

            //  Always draw and override dspelem flag
            if (((string.Compare(this.ElemType, ShapeModes.FreeFormText) == 0) | (string.Compare(this.ElemType, ShapeModes.WitnessNoLeg) == 0)) & this.DspElem & DrawMode != welvaLix.PC.Shape.Graphics.DrawModeTypes.ScaledPictureRefined)
            {
                // FreeFormText and WitnessNoLeg legs that have DspElem set are drawn even when a
                // check above cleared the result, except in ScaledPictureRefined, where those
                // checks stand.
                bDisplayFlag = true;
            }

            return bDisplayFlag;
        }

        /// <summary>
        /// Dimension text is never shown in ScaledPictureRefined. In any other mode a Text simple
        /// element forces it on; otherwise the upper-cased plane selects a per-view flag: XY uses
        /// DspElemDimFront, XZ DspElemDimTop, YZ, SL and SR DspElemDimSide, IS and ISO
        /// DspElemDimIso, and any other plane returns false. DspElemDim itself is not consulted.
        /// </summary>
        public bool GetDimDisplayFlag(ref welvaLix.PC.Shape.Graphics.DrawModeTypes DrawMode, ref string Plane)
        {
            switch (DrawMode)
            {
                //  ScaledPictureRefined
                case welvaLix.PC.Shape.Graphics.DrawModeTypes.ScaledPictureRefined:
                    return false;
                default:
                    if (SimpleElements != null)
                    {
                        foreach (SimpleElement SimpleElem in SimpleElements)
                        {
                            if (SimpleElem.ElemType == welvaLix.PC.Shape.SimpleElemType.Text)
                                return true;
                        }
                    }

                    switch (Strings.UCase(Plane))
                    {
                        case "XY":
                            return this.DspElemDimFront;
                        case "XZ":
                            return this.DspElemDimTop;
                        case "YZ":
                        case "SL":
                        case "SR":
                            return this.DspElemDimSide;
                        case "IS":
                        case "ISO":
                            return this.DspElemDimIso;
                        default:
                            return false;
                    }
            }
        }

        /// <summary>
        /// Finds the first rule whose Equation equals the given text ignoring case and returns the
        /// Length of the component named by that rule's LegName. For example "ver(dim[B])" matches
        /// a rule stored as "VER(DIM[B])" whose LegName is "C", so the result is leg C's length. No
        /// matching rule, or a match with an empty LegName, returns 0, which the sloping, radius,
        /// T3 and U-bar routines treat as no value.
        /// </summary>
        private int GetLengthFromRule(welvaLix.PC.Shape.Collections.ComponentCollection Components, welvaLix.PC.Shape.Collections.RuleCollection Rules, string Equation)
        {
            string sRuleLegName = string.Empty;
            welvaLix.PC.Shape.ShapeRule oRule = null;
            //  Get Leg Name for correct rule
            foreach (welvaLix.PC.Shape.ShapeRule currentOrule in Rules)
            {
                oRule = currentOrule;
                if (string.Compare(Strings.LCase(oRule.Equation), Strings.LCase(Equation)) == 0)
                {
                    sRuleLegName = oRule.LegName;
                    break;
                }
            }

            //  Return with 0 if there  needs to be an rule  for hor and  ver on a sloped leg
            if (string.Compare(sRuleLegName, string.Empty) == 0)
            {
                return 0;
            }

            //  Return with length
            return Components[Components.IndexOf(sRuleLegName)].Length;
        }

        /// <summary>
        /// Same search as GetLengthFromRule, but returns the WitnessPlane of the component named by
        /// the first matching rule, or an empty string when no rule matches or the match has an
        /// empty LegName.
        /// </summary>
        private string GetPlaneFromRule(welvaLix.PC.Shape.Collections.ComponentCollection Components, welvaLix.PC.Shape.Collections.RuleCollection Rules, string Equation)
        {
            string sRuleLegName = string.Empty;
            welvaLix.PC.Shape.ShapeRule oRule = null;
            //  Get Leg Name for correct rule
            foreach (welvaLix.PC.Shape.ShapeRule currentOrule in Rules)
            {
                oRule = currentOrule;
                if (string.Compare(Strings.LCase(oRule.Equation), Strings.LCase(Equation)) == 0)
                {
                    sRuleLegName = oRule.LegName;
                    break;
                }
            }

            //  Return empty if there is no rule for this equation
            if (string.Compare(sRuleLegName, string.Empty) == 0)
            {
                return string.Empty;
            }

            //  Return with plane
            return Components[Components.IndexOf(sRuleLegName)].WitnessPlane;
        }

        /// <summary>
        /// Ratio of the current leg vector to the original one, each taken as end minus start: an
        /// original length of 100 and a current one of 250 give 2.5. A zero-length original returns
        /// 0 instead of dividing by zero.
        /// </summary>
        protected internal double ScaleFactor()
        {
            var oOrigVect = new welvaLix.PC.Shape.Graphics.Point(0d, 0d, 0d);
            var oCurrentVect = new welvaLix.PC.Shape.Graphics.Point(0d, 0d, 0d);
            string sElemType = this.ElemType;

            oOrigVect.Copy(OrigCoords.GetEnd());
            oOrigVect.Minus(OrigCoords.GetStart());
            oCurrentVect.Copy(Coords.GetEnd());
            oCurrentVect.Minus(Coords.GetStart());

            if (oOrigVect.Magnitude() == 0d)
            {
                return 0d;
            }

            return oCurrentVect.Magnitude() / oOrigVect.Magnitude();
        }

        /// <summary>
        /// Works on a leg whose coordinates are relative, with one end at the origin: if the start
        /// sits at the origin the end is scaled to Length, otherwise the start is. The test
        /// compares against a newly made origin point, so it depends on Point.Equals comparing
        /// coordinates.
        /// </summary>
        private void ScaleStraightLeg()
        {
            welvaLix.PC.Shape.Graphics.Point ptStart = null;
            welvaLix.PC.Shape.Graphics.Point ptEnd = null;
            var ptOrigin = new welvaLix.PC.Shape.Graphics.Point(0, 0, 0);

            ptStart = this.Coords.GetStart();
            ptEnd = this.Coords.GetEnd();

            if (ptStart.Equals(ptOrigin))
            {
                ptEnd.ScaleToLength(this.Length);
            }
            else
            {
                ptStart.ScaleToLength(this.Length);
            }
        }
        
        /// <summary>
        /// Rebuilds a sloped leg from its horizontal and vertical rule values. The end point is
        /// used unless it is all zeros, in which case the start is, and a copy is kept for its
        /// signs. The ver rule gives the vertical amount and the plane, and the hor rule gives the
        /// horizontal amount and supplies the plane only when the ver rule had none. The placed
        /// vector is then scaled to Length and each axis takes the sign of the kept copy.
        /// </summary>
        private void ScaleSlopingLeg(welvaLix.PC.Shape.Collections.ComponentCollection Components, welvaLix.PC.Shape.Collections.RuleCollection Rules)
        {
            int iQuadX = 0;
            int iQuadY = 0;
            int iQuadZ = 0;
            string sEquation = string.Empty;
            string sPlane = string.Empty;
            welvaLix.PC.Shape.Graphics.Point ptEnd = null;
            welvaLix.PC.Shape.Graphics.Point ptOrig = null;
            ptEnd = this.Coords.GetEnd();


            //  Check for no Coords in the end coord
            if (ptEnd.X == 0d & ptEnd.Y == 0d & ptEnd.Z == 0d)
            {
                ptEnd = this.Coords.GetStart();
            }


            ptOrig = new welvaLix.PC.Shape.Graphics.Point(ptEnd.X, ptEnd.Y, ptEnd.Z);
            //  Get Ver and plane based on rules
            sEquation = "ver(dim[" + this.LegName + "])";
            iQuadZ = this.GetLengthFromRule(Components, Rules, sEquation);
            sPlane = this.GetPlaneFromRule(Components, Rules, sEquation);

            sEquation = "hor(dim[" + this.LegName + "])";
            iQuadX = this.GetLengthFromRule(Components, Rules, sEquation);

            if (string.Compare(sPlane, string.Empty) == 0)
            {
                sPlane = this.GetPlaneFromRule(Components, Rules, sEquation);
            }

            // XY puts the horizontal value in X and the vertical in Y, XZ puts them in X and Z,
            // and YZ puts the vertical in Y and the horizontal in Z. For example plane XZ with hor
            // 300 and ver 400 gives (300, 0, 400) before scaling. Any other plane, including an
            // empty one when neither rule exists, leaves the point's previous values to be scaled.
            switch (Strings.UCase(sPlane))
            {
                case "XY":
                    ptEnd.X = iQuadX;
                    ptEnd.Y = iQuadZ;
                    ptEnd.Z = 0d;
                    break;
                case "XZ":
                    ptEnd.X = iQuadX;
                    ptEnd.Y = 0d;
                    ptEnd.Z = iQuadZ;
                    break;
                case "YZ":
                    ptEnd.X = 0d;
                    ptEnd.Y = iQuadZ;
                    ptEnd.Z = iQuadX;
                    break;
            }

            ptEnd.ScaleToLength(Length);
            // Math.Sign returns 0 for a zero coordinate, so an axis that was zero in the kept copy
            // ends up zero even if the rule gave it a value. A kept end of (-10, 0, 5) makes the
            // scaled X negative and keeps Z positive, while a kept X of 0 would wipe out the
            // horizontal part.
            ptEnd.X = ptEnd.X * Math.Sign(ptOrig.X);
            ptEnd.Y = ptEnd.Y * Math.Sign(ptOrig.Y);
            ptEnd.Z = ptEnd.Z * Math.Sign(ptOrig.Z);
        }

        /// <summary>
        /// Direction of the leg where it leaves its start, taken from OrigCoords when OrigOrCurrent
        /// is "O" in either case and from Coords otherwise. Straight and Slope legs give start
        /// minus end; Radius and T3 legs give the center-to-start radius turned 90 degrees in the
        /// leg's plane, signed by the arc direction, which lies along the arc at that point; UBar
        /// legs give start minus Start2. Any other element type returns a zero vector.
        /// </summary>
        private welvaLix.PC.Shape.Graphics.Point StartTangentVector(string OrigOrCurrent, welvaLix.PC.Shape.Graphics.ShapeGraphics Draw)
        {
            welvaLix.PC.Shape.Graphics.Point ptCenter = null;
            welvaLix.PC.Shape.Graphics.Point ptLineStart = null;
            welvaLix.PC.Shape.Graphics.Point ptLineStart2 = null;
            welvaLix.PC.Shape.Graphics.Point ptVect = new welvaLix.PC.Shape.Graphics.Point(0d, 0d, 0d);
            welvaLix.PC.Shape.Collections.CoordinateCollection CoordColl = null;

            if (Strings.UCase(OrigOrCurrent) == "O")
            {
                CoordColl = this.OrigCoords;
            }
            else
            {
                CoordColl = this.Coords;
            }

            string sElemType = this.ElemType;
            switch (sElemType)
            {
                case ShapeModes.Slope:
                case ShapeModes.Straight:
                    ptVect.Copy(CoordColl.GetStart());
                    ptVect.Minus(CoordColl.GetEnd());
                    break;
                case ShapeModes.Radius:
                    ptLineStart = CoordColl.GetStart();
                    ptCenter = CoordColl.GetCenter();
                    ptVect.Copy(ptLineStart);
                    ptVect.Minus(ptCenter);
                    ptVect.Rotate(90 * Draw.GetDirectionAngleMultiplier(this.Direction), this.Plane(Draw));
                    break;
                case ShapeModes.T3:
                    ptLineStart = CoordColl.GetStart();
                    ptCenter = CoordColl.GetCenter();
                    ptVect.Copy(ptLineStart);
                    ptVect.Minus(ptCenter);
                    ptVect.Rotate(90 * Draw.GetDirectionAngleMultiplier(this.Direction), this.Plane(Draw));
                    break;
                case ShapeModes.UBar:
                    ptLineStart2 = CoordColl.GetStart2();
                    ptLineStart = CoordColl.GetStart();
                    ptVect.Copy(ptLineStart);
                    ptVect.Minus(ptLineStart2);
                    break;
            }

            return ptVect;
        }
        
        /// <summary>
        /// Mirror of StartTangentVector at the leg's end: end minus start for Straight and Slope,
        /// the center-to-end radius turned 90 degrees for Radius, the same using End2 and Center2
        /// for T3, and end minus End2 for UBar; any other type returns a zero vector.
        /// </summary>
        private welvaLix.PC.Shape.Graphics.Point EndTangentVector(string OrigOrCurrent, welvaLix.PC.Shape.Graphics.ShapeGraphics Draw)
        {
            welvaLix.PC.Shape.Graphics.Point ptCenter = null;
            welvaLix.PC.Shape.Graphics.Point ptLineEnd = null;
            welvaLix.PC.Shape.Graphics.Point ptLineEnd2 = null;
            welvaLix.PC.Shape.Graphics.Point ptVect = new welvaLix.PC.Shape.Graphics.Point(0d, 0d, 0d);
            welvaLix.PC.Shape.Collections.CoordinateCollection CoordColl = null;

            if (Strings.UCase(OrigOrCurrent) == "O")
            {
                CoordColl = this.OrigCoords;
            }
            else
            {
                CoordColl = this.Coords;
            }

            string sElemType = this.ElemType;

            switch (sElemType)
            {
                case ShapeModes.Slope:
                case ShapeModes.Straight:
                    ptVect.Copy(CoordColl.GetEnd());
                    ptVect.Minus(CoordColl.GetStart());
                    break;
                case ShapeModes.Radius:
                    ptLineEnd = CoordColl.GetEnd();
                    ptCenter = CoordColl.GetCenter();
                    ptVect.Copy(ptLineEnd);
                    ptVect.Minus(ptCenter);
                    ptVect.Rotate(90 * Draw.GetDirectionAngleMultiplier(this.Direction), this.Plane(Draw));
                    break;
                case ShapeModes.T3:
                    ptLineEnd = CoordColl.GetEnd2();
                    ptCenter = CoordColl.GetCenter2();
                    ptVect.Copy(ptLineEnd);
                    ptVect.Minus(ptCenter);
                    ptVect.Rotate(90 * Draw.GetDirectionAngleMultiplier(this.Direction), this.Plane(Draw));
                    break;
                case ShapeModes.UBar:
                    ptLineEnd2 = CoordColl.GetEnd2();
                    ptLineEnd = CoordColl.GetEnd();
                    ptVect.Copy(ptLineEnd);
                    ptVect.Minus(ptLineEnd2);
                    break;
            }

            return ptVect;
        }

        /// <summary>
        /// Sizes a 90-degree hook and swings it with its base leg. The end point, or the start if
        /// the end is all zeros, is scaled to Length. Base names the base leg by its first
        /// character and the attachment side by its last: "s" in either case uses the base's start
        /// tangent, anything else its end tangent, so "As" follows leg A's start and "Ae" its end.
        /// A base whose current coordinates still match its original ones gives a turn of 0.
        /// </summary>
        private void ScaleHook90(welvaLix.PC.Shape.Collections.ComponentCollection Components, welvaLix.PC.Shape.Collections.RuleCollection Rules, welvaLix.PC.Shape.Graphics.ShapeGraphics Draw)
        {
            double dAngle = 0d;
            welvaLix.PC.Shape.ShapeComponent oBaseComp = null;
            string sBaseLegName = string.Empty;
            string sPlane = string.Empty;
            welvaLix.PC.Shape.Graphics.Point ptCenter = null;
            welvaLix.PC.Shape.Graphics.Point ptOrig = new welvaLix.PC.Shape.Graphics.Point(0d, 0d, 0d);
            welvaLix.PC.Shape.Graphics.Point ptOrigVector = null;
            welvaLix.PC.Shape.Graphics.Point ptCurVector = null;
            
            welvaLix.PC.Shape.Graphics.Point ptEnd = null;
            ptEnd = Coords.GetEnd();
            //  Check to see if Coords exist
            if (ptEnd.X == 0d & ptEnd.Y == 0d & ptEnd.Z == 0d)
            {
                ptEnd = Coords.GetStart();
            }

            //  Scale the leg to correct length
            ptEnd.ScaleToLength(Length);

            //  Rotate the leg based on the base

            sBaseLegName = Strings.Left(this.Base, 1);

            // IndexOf receives only the first character of Base, so the base leg must have a
            // one-character name to be found here.
            var iBase = Components.IndexOf(sBaseLegName);

            oBaseComp = Components[iBase];

            if (string.Compare(Strings.UCase(Strings.Right(this.Base, 1)), "S") == 0)
            {
                ptOrigVector = oBaseComp.StartTangentVector("O", Draw);
                ptCurVector = oBaseComp.StartTangentVector("C", Draw);
            }
            else
            {
                ptOrigVector = oBaseComp.EndTangentVector("O", Draw);
                ptCurVector = oBaseComp.EndTangentVector("C", Draw);
            }

            sPlane = oBaseComp.Plane(Draw);

            // The turn is the base tangent's current angle minus its original angle in the base's
            // plane: if it originally pointed at 0 degrees and now points at 30, the hook end
            // rotates 30 degrees, keeping the same angle to its base.
            dAngle =  Draw.GetAngle(ptOrig, ptCurVector, sPlane) - Draw.GetAngle(ptOrig, ptOrigVector, sPlane);

            ptEnd.Rotate(dAngle, sPlane);
        }
        
        /// <summary>
        /// Rebuilds a 135 or 180 degree hook from the pin size and bar diameter, then swings it
        /// with its base leg. Here ptEnd2 holds the End coordinate and ptEnd holds End2. The
        /// straight tail keeps its original direction, End2 minus Start2, copied before any point
        /// changes, and is scaled to Length minus the rounded radius; the clearance vector End
        /// minus Center and the center itself are both scaled to the radius.
        /// </summary>
        private void ScaleHook135or180(welvaLix.PC.Shape.Collections.ComponentCollection Components, welvaLix.PC.Shape.Collections.RuleCollection Rules, welvaLix.PC.Shape.Graphics.ShapeGraphics Draw)
        {
            welvaLix.PC.Shape.Graphics.Point ptEnd2 = this.Coords.GetEnd();
            var ptCenter = this.Coords.GetCenter();

            var ptEnd = this.Coords.GetEnd2();
            //Fix up end coords to use start and end as vector
            welvaLix.PC.Shape.Graphics.Point ptClearVector = new welvaLix.PC.Shape.Graphics.Point(ptEnd2);
            welvaLix.PC.Shape.Graphics.Point ptTanVector = new welvaLix.PC.Shape.Graphics.Point(ptEnd);
            
            string sBaseLegName = string.Empty;
            welvaLix.PC.Shape.ShapeComponent oBaseComp = null;
            string sPlane = string.Empty;
            welvaLix.PC.Shape.Graphics.Point ptOrig = new welvaLix.PC.Shape.Graphics.Point(0d, 0d, 0d);
            welvaLix.PC.Shape.Graphics.Point ptBaseVectorOrig = null;
            welvaLix.PC.Shape.Graphics.Point ptBaseVectorCur = null;
            double dAngle = 0d;

            //Adjust Dim Radius from based on recipe param 
            DwgArcRadius = PinSz / 2d + BarDiam;

            ptTanVector.Minus(Coords.GetStart2());
            // The tail takes what is left of Length after the bend: Length 200 with radius 40
            // leaves 160.
            ptTanVector.ScaleToLength(Length - System.Math.Round(DwgArcRadius));

            ptClearVector.Minus(Coords.GetCenter());
            ptClearVector.ScaleToLength(DwgArcRadius);
            
            ptCenter.ScaleToLength(DwgArcRadius);

            // End is rebuilt as the scaled center plus the clearance vector, and End2 as that new
            // End plus the tail, so the tail starts where the bend ends.
            ptEnd2.Copy(ptCenter);
            ptEnd2.Plus(ptClearVector);

            ptEnd.Copy(ptEnd2);
            ptEnd.Plus(ptTanVector);

            sBaseLegName = Strings.Left(this.Base, 1);

            var iBase = Components.IndexOf(sBaseLegName);

            oBaseComp = Components[iBase];

            // Base is parsed as in ScaleHook90: the first character names the leg, and a last
            // character of "s" selects its start tangent, anything else its end tangent.
            if (string.Compare(Strings.UCase(Strings.Right(this.Base, 1)), "S") == 0)
            {
                ptBaseVectorOrig = oBaseComp.StartTangentVector("O", Draw);
                ptBaseVectorCur = oBaseComp.StartTangentVector("C", Draw);
            }
            else
            {
                ptBaseVectorOrig = oBaseComp.EndTangentVector("O", Draw);
                ptBaseVectorCur = oBaseComp.EndTangentVector("C", Draw);
            }

            sPlane = oBaseComp.Plane(Draw);

            dAngle = Draw.GetAngle(ptOrig, ptBaseVectorCur, sPlane) - Draw.GetAngle(ptOrig, ptBaseVectorOrig, sPlane);
            
            // Center, End and End2 turn by the base leg's tangent change. Start2 is set to the
            // rotated End, so the tail's start coincides with the bend's end; Start is not
            // rotated.
            ptCenter.Rotate(dAngle, sPlane);
            ptEnd2.Rotate(dAngle, sPlane);
            this.Coords.GetStart2().Copy(ptEnd2);
            ptEnd.Rotate(dAngle, sPlane);
        }

        /// <summary>
        /// Sizes an arc leg from its Rad rule and places it against its base. The first loop counts
        /// non-witness legs among all components, which decides whether this is treated as the only
        /// bend. A radius of 0 is stored and then clears start, end and center before exiting.
        /// Otherwise the arc angle is recomputed so the arc length matches Length, one end is moved
        /// round the rescaled center, and the whole arc may then be rotated about the origin.
        /// </summary>
        private void ScaleRadiusLeg(welvaLix.PC.Shape.Collections.ComponentCollection Components, welvaLix.PC.Shape.Collections.RuleCollection Rules, welvaLix.PC.Shape.Graphics.ShapeGraphics Draw)
        {
            double dAngle = 0d;
            welvaLix.PC.Shape.Graphics.Point ptCenter = null;
            welvaLix.PC.Shape.ShapeComponent oBaseComp = null;
            string sBaseLegName = string.Empty;
            string sPlane = string.Empty;
            string sEquation = string.Empty;
            welvaLix.PC.Shape.Graphics.Point ptOrigVector = null;
            welvaLix.PC.Shape.Graphics.Point ptCurVector = null;
            int iRadius = 0;
            double dAngle2 = 0d;
            welvaLix.PC.Shape.Graphics.Point ptOrigin = new welvaLix.PC.Shape.Graphics.Point(0d, 0d, 0d);
            welvaLix.PC.Shape.Graphics.Point ptStart = null;
            welvaLix.PC.Shape.Graphics.Point ptEnd = null;
            ptStart = Coords.GetStart();
            ptEnd = Coords.GetEnd();
            ptCenter = Coords.GetCenter();
            int iCnt = 0;
            double dOrigAngle = 0d;
            foreach (welvaLix.PC.Shape.ShapeComponent oTmpComp in Components)
            {
                oBaseComp = oTmpComp;
                if (!ShapeModes.IsWitnessType(oBaseComp.ElemType))
                    iCnt += 1;
            }

            //  Get Radius based on rules
            sEquation = "Rad(Dim[" + this.LegName + "])";
            // Stored through DwgArcRadius, which rounds; the rule already returns an integer, so
            // nothing is lost here.
            iRadius = this.GetLengthFromRule(Components, Rules, sEquation);
            DwgArcRadius = iRadius;

            //  Exit if radius of zero
            if (iRadius == 0)
            {
                ptStart.Clear();
                ptEnd.Clear();
                ptCenter.Clear();
                return;
            }

            //  Get orig and current angle
            dOrigAngle = DwgArcAngle;
            // The sweep is Length over the circumference times 360: Length 314 and radius 100 give
            // 314 / 628.3 * 360, about 179.9, stored as 180. The signed copy in dAngle2 is built
            // from that stored, rounded angle and the arc direction.
            dAngle2 = Length / (Math.PI * iRadius * 2) * 360; //  Get new Angle Based On Dim
            DwgArcAngle = (int)System.Math.Round(dAngle2);
            dAngle2 = DwgArcAngle * Draw.GetDirectionAngleMultiplier(this.Direction);

            
            sBaseLegName = Strings.Left(this.Base, 1);

            // With only one non-witness leg the arc is turned by half the change in its angle: an
            // original 90 and a new 180 give 45. The plane comes from oBaseComp, which at this
            // point still holds the last component visited by the counting loop. A Base starting
            // with "Z" in either case is treated as based on itself and is not turned.
            if (iCnt == 1) //  One leg Radius
            {
                sPlane = oBaseComp.Plane(Draw);
                dAngle = DwgArcAngle / 2d - dOrigAngle / 2d;
            }
            else if (string.Compare(Strings.UCase(sBaseLegName), "Z") == 0) //  Base = self
            {
                dAngle = 0d;
            }
            else
            {
                // Any other Base is parsed as in ScaleHook90, and the arc turns by its base leg's
                // tangent change in that leg's plane.
                oBaseComp = Components[Components.IndexOf(sBaseLegName)];

                if (string.Compare(Strings.UCase(Strings.Right(this.Base, 1)), "S") == 0)
                {
                    ptOrigVector = oBaseComp.StartTangentVector("O", Draw);
                    ptCurVector = oBaseComp.StartTangentVector("C", Draw);
                }
                else
                {
                    ptOrigVector = oBaseComp.EndTangentVector("O", Draw);
                    ptCurVector = oBaseComp.EndTangentVector("C", Draw);
                }

                sPlane = oBaseComp.Plane(Draw);
                dAngle = Draw.GetAngle(ptOrigin, ptCurVector, sPlane) - Draw.GetAngle(ptOrigin, ptOrigVector, sPlane);
            }

            //Scale Coords by to new radius
            ptCenter.ScaleToLength(iRadius);

            // The center has already been scaled to the new radius. If the start sits at the
            // origin, the end is found by rotating the origin about the center by the signed
            // sweep; otherwise the start is found by rotating by the opposite sweep. Either way
            // the fixed end stays at the origin and the other end lies about Length along the arc.
            var sPlane2 = this.Plane(Draw);
            if (ptStart.Equals(ptOrigin))
            {
                
                ptEnd.Copy(ptOrigin);
                ptEnd.Minus(ptCenter);
                ptEnd.Rotate(dAngle2, sPlane2);
                ptEnd.Plus(ptCenter);
            }
            else
            {
                
                ptStart.Copy(ptOrigin);
                ptStart.Minus(ptCenter);
                ptStart.Rotate(dAngle2 * -1, sPlane2);
                ptStart.Plus(ptCenter);
            }
            // The base rotation is applied about the origin to all three points after the arc is
            // built, so the fixed end stays at the origin; it is skipped when the turn is 0.
            if (dAngle != 0d)
            {
                ptStart.Rotate(dAngle, sPlane);
                ptCenter.Rotate(dAngle, sPlane);
                ptEnd.Rotate(dAngle, sPlane);
            }
        }

        /// <summary>
        /// Builds a T3 leg as a near-full circle drawn in two halves. The T3Dia rule gives a
        /// diameter, held in iInRadius, and the stored radius is half of it. Without that rule the
        /// diameter is estimated as Length over pi, rounded away from zero, so Length 314 gives
        /// 100; a diameter that is still 0 leaves the coordinates untouched. The T3Lap rule adds
        /// extra length to the sweep, and DwgArcAngle keeps half of the total sweep.
        /// </summary>
        private void ScaleT3Leg(welvaLix.PC.Shape.Collections.ComponentCollection Components, welvaLix.PC.Shape.Collections.RuleCollection Rules, welvaLix.PC.Shape.Graphics.ShapeGraphics Draw)
        {
            int iInRadius = 0;
            int iOverLap = 0;
            double dAngle = 0d;
            welvaLix.PC.Shape.Graphics.Point ptCenter = null;
            welvaLix.PC.Shape.Graphics.Point ptCenter2 = null;
            welvaLix.PC.Shape.Graphics.Point ptEnd2 = null;
            welvaLix.PC.Shape.Graphics.Point ptMid = null;
            welvaLix.PC.Shape.Graphics.Point ptStart2 = null;
            ptCenter = Coords.GetCenter();

            ptCenter2 = new welvaLix.PC.Shape.Graphics.Point(ptCenter);
            ptStart2 = new welvaLix.PC.Shape.Graphics.Point(0d, 0d, 0d);
            ptEnd2 = new welvaLix.PC.Shape.Graphics.Point(0d, 0d, 0d);
            ptMid = new welvaLix.PC.Shape.Graphics.Point(0d, 0d, 0d);

            //Get diam from rule
            iInRadius = GetLengthFromRule(Components, Rules, "T3Dia(Dim[" + LegName + "])");

            //Use length if no diam present
            if (iInRadius == 0)
                iInRadius = (int)Math.Round(Math.Round(Length / Math.PI, 0, MidpointRounding.AwayFromZero));

            //exit if no rule or length
            if (iInRadius == 0)
                return;

            // Half the diameter goes through the rounding setter, so a diameter of 100 gives 50,
            // and 25 gives 12.5, stored as 12.
            DwgArcRadius = iInRadius / 2d;

            //Get Lap length from rule - ie degrees from center arc
            iOverLap = GetLengthFromRule(Components, Rules, "T3Lap(Dim[" + LegName + "])");

            // The total sweep in degrees is (Length + lap) over the circumference times 360:
            // Length 314, lap 0 and diameter 100 give about 359.9, so DwgArcAngle becomes 180. The
            // signed sweep is split into two equal rotations below.
            dAngle = ((Length + iOverLap) / (Math.PI * iInRadius)) * 360;
            DwgArcAngle = (int)(Math.Round(dAngle / 2));
            dAngle = dAngle * Draw.GetDirectionAngleMultiplier(this.Direction);

            //Scale center copy - to radius
            ptCenter2.ScaleToLength(iInRadius / 2d);

            //origin to center trans
            ptMid.Minus(ptCenter2);
            // ptMid starts as the origin seen from the scaled center. Rotating it by half the
            // sweep gives Start2, and by the full sweep gives End2; subtracting ptMid moves both
            // back to absolute positions, and ptMid itself becomes the origin. The leg then starts
            // at the origin, its first half ends at End and Start2, which are the same point, its
            // second half ends at End2, and Center and Center2 are the same scaled center.
            ptStart2.Copy(ptMid);
            ptStart2.Rotate(dAngle / 2, Plane(Draw));
            ptEnd2.Copy(ptStart2);
            ptEnd2.Rotate(dAngle / 2, Plane(Draw));
            ptEnd2.Minus(ptMid);
            ptStart2.Minus(ptMid);
            ptMid.Minus(ptMid);
            Coords.GetStart().Copy(ptMid);
            Coords.GetEnd().Copy(ptStart2);
            Coords.GetStart2().Copy(ptStart2);
            Coords.GetEnd2().Copy(ptEnd2);
            Coords.GetCenter().Copy(ptCenter2);
            Coords.GetCenter2().Copy(ptCenter2);

        }

        /// <summary>
        /// Builds a U-bar from three rules: UHgtLng and UHgtShrt give the two heights and UDia the
        /// bend diameter. Each straight length is its height minus half the diameter, rounded, and
        /// stays 0 when its height rule is missing. Keeping the existing directions, Start is
        /// placed at the short length from the origin, Center half a diameter beyond Start, End
        /// half a diameter beyond Center, and End2 at the long length beyond End. Start2 is not
        /// changed.
        /// </summary>
        private void ScaleUBarLeg(welvaLix.PC.Shape.Collections.ComponentCollection Components, welvaLix.PC.Shape.Collections.RuleCollection Rules, welvaLix.PC.Shape.Graphics.ShapeGraphics Draw)
        {
            int iHgtLong = 0;
            int iHgtShrt = 0;
            int iRadius = 0;
            int iBendLng = 0;
            int iBendShrt = 0;
            welvaLix.PC.Shape.Graphics.Point ptStart = Coords.GetStart();
            welvaLix.PC.Shape.Graphics.Point ptCenter = Coords.GetCenter();
            welvaLix.PC.Shape.Graphics.Point ptEnd = Coords.GetEnd();
            welvaLix.PC.Shape.Graphics.Point ptEnd2 = Coords.GetEnd2();
            iBendLng = 0;
            iBendShrt = 0;
            iRadius = 0;
            iHgtLong = 0;
            iHgtShrt = 0;
            welvaLix.PC.Shape.Graphics.Point ptRetVect;
            welvaLix.PC.Shape.Graphics.Point ptOuterArcCenter;
            welvaLix.PC.Shape.Graphics.Point ptStartVert = new welvaLix.PC.Shape.Graphics.Point(ptEnd2);
            ptRetVect = new welvaLix.PC.Shape.Graphics.Point(ptEnd);
            ptOuterArcCenter = new welvaLix.PC.Shape.Graphics.Point(ptCenter);
            welvaLix.PC.Shape.Graphics.Point ptInnerArcCenter = new welvaLix.PC.Shape.Graphics.Point(ptStart);

            //Get sizes from rules
            iHgtLong = GetLengthFromRule(Components, Rules, "UHgtLng(Dim[" + LegName + "])");
            iHgtShrt = GetLengthFromRule(Components, Rules, "UHgtShrt(Dim[" + LegName + "])");
            iRadius = GetLengthFromRule(Components, Rules, "UDia(Dim[" + LegName + "])");

            //calculate bend lengths from ht and half bend diameter
            if (iHgtShrt > 0)
                iBendShrt = iHgtShrt - (int)Math.Round(iRadius / 2.0);

            // For example UDia 40, UHgtShrt 200 and UHgtLng 300 give a radius of 20 and straight
            // lengths of 180 and 280. Math.Round rounds halves to even, so a diameter of 45 gives
            // 22.
            if (iHgtLong > 0)
                iBendLng = iHgtLong - (int)Math.Round(iRadius / 2.0);

            //Reset radius from dim rule
            if (iRadius > 0)
                DwgArcRadius = (int)Math.Round(iRadius / 2.0);

            //fix up the coords
            ptStartVert.Minus(ptEnd);
            // Directions are taken from the existing points before any of them is overwritten:
            // End2 relative to End, End relative to Center, Center relative to Start, and Start
            // relative to the origin.
            ptRetVect.Minus(ptCenter);
            ptOuterArcCenter.Minus(ptStart);

            //adjust retvect to length
            ptStartVert.ScaleToLength(iBendLng);
            ptRetVect.ScaleToLength((int)Math.Round(iRadius / 2.0));
            ptOuterArcCenter.ScaleToLength((int)Math.Round(iRadius / 2.0));
            ptInnerArcCenter.ScaleToLength(iBendShrt);

            //Adjust back to absolute values
            ptOuterArcCenter.Plus(ptInnerArcCenter);
            // The chain is summed outward from the origin, so each point is placed relative to the
            // newly placed one before it, and only then are the stored points overwritten.
            ptRetVect.Plus(ptOuterArcCenter);
            ptStartVert.Plus(ptRetVect);

            //  Update Coords for Leg
            ptStart.Copy(ptInnerArcCenter);
            ptCenter.Copy(ptOuterArcCenter);
            ptEnd.Copy(ptRetVect);
            ptEnd2.Copy(ptStartVert);
        }


        /// <summary>
        /// Entry point for rescaling: picks the routine for the current ElemType. Types not listed,
        /// such as witness, end-prep and free-form legs, and both spiral types, are left unchanged.
        /// Because the hook and radius routines read the base leg's original and current tangents,
        /// callers need to scale base legs before the legs attached to them.
        /// </summary>
        public void ScaleToLength(welvaLix.PC.Shape.Collections.ComponentCollection Components, welvaLix.PC.Shape.Collections.RuleCollection Rules, welvaLix.PC.Shape.Graphics.ShapeGraphics Draw)
        {
            string sET = this.ElemType;
            switch (sET)
            {
                case ShapeModes.Straight:
                    ScaleStraightLeg();
                    break;
                case ShapeModes.Slope:
                    ScaleSlopingLeg(Components, Rules);
                    break;
                case ShapeModes.Hook90:
                    ScaleHook90(Components, Rules, Draw);
                    break;
                case ShapeModes.Hook135:
                    ScaleHook135or180(Components, Rules, Draw);
                    break;
                case ShapeModes.Hook180:
                    ScaleHook135or180(Components, Rules, Draw);
                    break;
                case ShapeModes.Radius:
                    ScaleRadiusLeg(Components, Rules, Draw);
                    break;
                case ShapeModes.T3:
                    ScaleT3Leg(Components, Rules, Draw);
                    break;
                case ShapeModes.UBar:
                    ScaleUBarLeg(Components, Rules, Draw);
                    break;
                case ShapeModes.RectangularSpiral:
                case ShapeModes.Spiral:
                    //  Do not have code to implement
                    break;
            }
        }

        /// <summary>
        /// Moves this leg's coordinates from a frame where its attachment point is the origin into
        /// the base leg's frame by adding the base's attachment point. Base equal to the base's
        /// name plus lowercase "s" uses the base start, or Start2 for a UBar; name plus "e" uses
        /// the base end, or End2 for UBar and T3; anything else adds nothing. For example Base "Ae"
        /// with leg A ending at (100, 0, 0) moves (0, 50, 0) to (100, 50, 0).
        /// </summary>
        protected internal void ConvertPointsToAbsolute(ShapeComponent BaseComp)
        {
            ShapeCoordinate oCurrent = null;
            double dX, dY, dZ;
            
            if ((this.Base == BaseComp.LegName + "s"))
            {
                string sET = BaseComp.ElemType;
                switch (sET)
                {

                    case ShapeModes.UBar:
                        dX = BaseComp.Coords.GetStart2().X;
                        dY = BaseComp.Coords.GetStart2().Y;
                        dZ = BaseComp.Coords.GetStart2().Z;
                        break;
                    default:
                        dX = BaseComp.Coords.GetStart().X;
                        dY = BaseComp.Coords.GetStart().Y;
                        dZ = BaseComp.Coords.GetStart().Z;
                        break;
                }
            }
            else if ((this.Base.ToString() == BaseComp.LegName.ToString() + "e"))
            {
                string sET = BaseComp.ElemType;
                switch (sET)
                {
                    case ShapeModes.UBar:
                        dX = BaseComp.Coords.GetEnd2().X;
                        dY = BaseComp.Coords.GetEnd2().Y;
                        dZ = BaseComp.Coords.GetEnd2().Z;
                        break;
                    case ShapeModes.T3:
                        dX = BaseComp.Coords.GetEnd2().X;
                        dY = BaseComp.Coords.GetEnd2().Y;
                        dZ = BaseComp.Coords.GetEnd2().Z;
                        break;
                    default:
                        dX = BaseComp.Coords.GetEnd().X;
                        dY = BaseComp.Coords.GetEnd().Y;
                        dZ = BaseComp.Coords.GetEnd().Z;
                        break;
                }

            }
            else
            {
                dX = 0d;
                dY = 0d;
                dZ = 0d;

            }

            foreach (ShapeCoordinate currentOCurrent in this.Coords)
            {
                oCurrent = currentOCurrent;
                // A point is shifted only when none of its coordinates is 9999, so points marked
                // with 9999 keep that marker for CheckPointBounds and HasLeader.
                if (oCurrent.Point.X != 9999d && oCurrent.Point.Y != 9999d && oCurrent.Point.Z != 9999d)
                {
                    oCurrent.Point.X = oCurrent.Point.X + dX;
                    oCurrent.Point.Y = oCurrent.Point.Y + dY;
                    oCurrent.Point.Z = oCurrent.Point.Z + dZ;
                }
            }
            oCurrent = null;
        }

        /// <summary>
        /// Inverse of ConvertPointsToAbsolute: shifts this leg so the point where it meets its base
        /// lands on the origin. With no base component it uses its own start, or Start2 for a UBar.
        /// Otherwise it takes the base's attachment point from the base's OrigCoords, finds which
        /// of this leg's original Start, End, Start2 or End2 equals it, checked in that order, and
        /// subtracts the matching current point. If none match, nothing moves.
        /// </summary>
        public void ConvertPointsToRelative(ShapeComponent oComp)
        {
            
            welvaLix.PC.Shape.Graphics.Point oCoordPoint = default;

            double dX = default;
            double dY = default;
            double dZ = default;
            ShapeCoordinate oCurrent = null;

            if ((oComp == null))
            {
                var sET = ElemType;
                switch (sET)
                {
                    case ShapeModes.UBar:
                        dX = -Coords.GetStart2().X;
                        dY = -Coords.GetStart2().Y;
                        dZ = -Coords.GetStart2().Z;
                        break;
                    default:
                        dX = -Coords.GetStart().X;
                        dY = -Coords.GetStart().Y;
                        dZ = -Coords.GetStart().Z;
                        break;
                }
            }
            else if ((this.Base == oComp.LegName + "s"))
            {
                var sET = oComp.ElemType;
                switch (sET)
                {
                    case ShapeModes.UBar:
                        oCoordPoint = oComp.OrigCoords.GetStart2();
                        break;
                    default:
                        oCoordPoint = oComp.OrigCoords.GetStart();
                        break;
                }
                // Matching uses the original coordinates of both legs: for example, if this leg's
                // original End equals the base's original start, the current End becomes the
                // origin and every other point moves by the same amount.
                if (OrigCoords.GetStart().Equals(oCoordPoint))
                {
                    dX = -Coords.GetStart().X;
                    dY = -Coords.GetStart().Y;
                    dZ = -Coords.GetStart().Z;
                }
                else if (OrigCoords.GetEnd().Equals(oCoordPoint))
                {
                    dX = -Coords.GetEnd().X;
                    dY = -Coords.GetEnd().Y;
                    dZ = -Coords.GetEnd().Z;
                }
                else if (OrigCoords.GetStart2().Equals(oCoordPoint))
                {
                    dX = -Coords.GetStart2().X;
                    dY = -Coords.GetStart2().Y;
                    dZ = -Coords.GetStart2().Z;
                }
                else if (OrigCoords.GetEnd2().Equals(oCoordPoint))
                {
                    dX = -Coords.GetEnd2().X;
                    dY = -Coords.GetEnd2().Y;
                    dZ = -Coords.GetEnd2().Z;
                }
            }
            else if ((this.Base == oComp.LegName + "e"))
            {
                string sET = oComp.ElemType;
                switch (sET)
                {
                    case ShapeModes.UBar:
                    case ShapeModes.T3:
                        oCoordPoint = oComp.OrigCoords.GetEnd2();
                        break;
                    default:
                        oCoordPoint = oComp.OrigCoords.GetEnd();
                        break;
                }
                if (OrigCoords.GetStart().Equals(oCoordPoint))
                {
                    dX = -Coords.GetStart().X;
                    dY = -Coords.GetStart().Y;
                    dZ = -Coords.GetStart().Z;
                }
                else if (OrigCoords.GetEnd().Equals(oCoordPoint))
                {
                    dX = -Coords.GetEnd().X;
                    dY = -Coords.GetEnd().Y;
                    dZ = -Coords.GetEnd().Z;
                }
                else if (OrigCoords.GetStart2().Equals(oCoordPoint))
                {
                    dX = -Coords.GetStart2().X;
                    dY = -Coords.GetStart2().Y;
                    dZ = -Coords.GetStart2().Z;
                }
                else if (OrigCoords.GetEnd2().Equals(oCoordPoint))
                {
                    dX = -Coords.GetEnd2().X;
                    dY = -Coords.GetEnd2().Y;
                    dZ = -Coords.GetEnd2().Z;
                }
            }
            else
            {
                dX = 0d;
                dY = 0d;
                dZ = 0d;
            }

            foreach (ShapeCoordinate currentOCurrent1 in this.Coords)
            {
                oCurrent = currentOCurrent1;
                // As in ConvertPointsToAbsolute, points with any coordinate equal to 9999 are left
                // as they are.
                if (oCurrent.Point.X != 9999d && oCurrent.Point.Y != 9999d && oCurrent.Point.Z != 9999d)
                {
                    oCurrent.Point.X = oCurrent.Point.X + dX;
                    oCurrent.Point.Y = oCurrent.Point.Y + dY;
                    oCurrent.Point.Z = oCurrent.Point.Z + dZ;
                }
            }
            oCurrent = null;
        }

        /// <summary>
        /// Grows Bounds to include one point. A point whose three coordinates are all 9999 is
        /// ignored, but one with only some of them equal to 9999 still counts. Minimums round down
        /// and maximums round up, so X = 12.3 makes minX at most 12 and maxX at least 13. While
        /// FirstCheck is true every limit is overwritten by this point, and it is then cleared, so
        /// a caller starting a new cube passes true and reuses the same variable.
        /// </summary>
        private void CheckPointBounds(welvaLix.PC.Shape.Graphics.Point Pt, ref welvaLix.PC.Shape.Graphics.Bounds Bounds, ref bool FirstCheck)
        {
            //Exit if Leg or point does not exist
            if (Pt.X == 9999d && Pt.Y == 9999d && Pt.Z == 9999d)
                return;

            if ((Pt.X < Bounds.minX) || FirstCheck)
                Bounds.minX = (int)System.Math.Round(System.Math.Floor(Pt.X));

            if ((Pt.X > Bounds.maxX) || FirstCheck)
                Bounds.maxX = (int)System.Math.Round(System.Math.Ceiling(Pt.X));

            if ((Pt.Y < Bounds.minY) || FirstCheck)
                Bounds.minY = (int)System.Math.Round(System.Math.Floor(Pt.Y));

            if ((Pt.Y > Bounds.maxY) || FirstCheck)
                Bounds.maxY = (int)System.Math.Round(System.Math.Ceiling(Pt.Y));

            if ((Pt.Z < Bounds.minZ) || FirstCheck)
                Bounds.minZ = (int)System.Math.Round(System.Math.Floor(Pt.Z));

            if ((Pt.Z > Bounds.maxZ) || FirstCheck)
                Bounds.maxZ = (int)System.Math.Round(System.Math.Ceiling(Pt.Z));

            FirstCheck = false;
        }
        
        /// <summary>
        /// Adds an arc to the bounds by sampling it through Draw.GetRadiusPoints in the drawing's
        /// current plane. Samples from index 1 up to the array's upper bound are visited; only X
        /// and Y are copied, and Z stays at the 0 the work point was created with, so each sample
        /// also feeds Z = 0 into the Z limits.
        /// </summary>
        private void CheckRadiusBounds(welvaLix.PC.Shape.Graphics.Point InStartPt, welvaLix.PC.Shape.Graphics.Point InCenterPt, welvaLix.PC.Shape.Graphics.Point InEndPt, int InAngle, double InRadius, welvaLix.PC.Shape.Graphics.DirectionConstants InDirection, ref welvaLix.PC.Shape.Graphics.ShapeGraphics Draw, ref welvaLix.PC.Shape.Graphics.Bounds Bounds, ref bool FirstCheck)
        {
            int i = 0;
            welvaLix.PC.Shape.Graphics.SimplePoint[] aRadPts = null;
            welvaLix.PC.Shape.Graphics.Point ptWork = new welvaLix.PC.Shape.Graphics.Point(0d, 0d, 0d);
            aRadPts = Draw.GetRadiusPoints(InCenterPt, InStartPt, InEndPt, InAngle, InRadius, InDirection, Draw.Plane, false);
            //  Get bounding area for points
            for (i = 1; i <= Information.UBound((Array)aRadPts, 1); i += 1)
            {
                ptWork.X = aRadPts[i].X;
                ptWork.Y = aRadPts[i].Y;
                CheckPointBounds(ptWork, ref Bounds, ref FirstCheck);
            }

            aRadPts = null;
        }

        /// <summary>
        /// Measures one simple text element by letting Draw.DrawTextSimple fill MyRect and then
        /// maps that rectangle onto the cube for the drawing's plane. Top is compared with the
        /// maximum and Bottom with the minimum of the vertical axis, and the rectangle values are
        /// used as they are, without the rounding CheckPointBounds applies.
        /// </summary>
        private void CheckSimpleTextBounds(ref SimpleElement Elem, ref welvaLix.PC.Shape.Graphics.ShapeLegFont LegFont, ref welvaLix.PC.Shape.Graphics.ShapeGraphics Draw, ref welvaLix.PC.Shape.Graphics.Bounds Bounds, ref bool FirstCheck)
        {
            welvaLix.PC.Shape.Graphics.Rect MyRect = new welvaLix.PC.Shape.Graphics.Rect();
            int iColor = Draw.GetColor("BLACK");
            bool bOption1 = false;
            bool bOption2 = true;
            Draw.DrawTextSimple(ref Elem.Str, ref Elem.IsCritical, Elem.Pt1.X, Elem.Pt1.Y, ref Elem.DimJustifyHorz, ref Elem.DimJustifyVert, ref iColor, ref bOption1, ref bOption2, ref MyRect);
            // XY and IS map horizontal to X and vertical to Y, XZ maps them to X and Z, and YZ, SL
            // and SR map horizontal to Z and vertical to Y. Any other plane, including ISO, leaves
            // Bounds and FirstCheck unchanged.
            switch (Strings.UCase(Draw.Plane))
            {
                case "XY":
                    if ((MyRect.Left < Bounds.minX) || FirstCheck)
                        Bounds.minX = MyRect.Left;

                    if ((MyRect.Right > Bounds.maxX) || FirstCheck)
                        Bounds.maxX = MyRect.Right;

                    if ((MyRect.Top > Bounds.maxY) || FirstCheck)
                        Bounds.maxY = MyRect.Top;

                    if ((MyRect.Bottom < Bounds.minY) || FirstCheck)
                        Bounds.minY = MyRect.Bottom;

                    FirstCheck = false;
                    break;
                case "XZ":
                    if ((MyRect.Left < Bounds.minX) || FirstCheck)
                        Bounds.minX = MyRect.Left;

                    if ((MyRect.Right > Bounds.maxX) || FirstCheck)
                        Bounds.maxX = MyRect.Right;

                    if ((MyRect.Top > Bounds.maxZ) || FirstCheck)
                        Bounds.maxZ = MyRect.Top;

                    if ((MyRect.Bottom < Bounds.minZ) || FirstCheck)
                        Bounds.minZ = MyRect.Bottom;

                    FirstCheck = false;
                    break;
                case "YZ":
                    if ((MyRect.Left < Bounds.minZ) || FirstCheck)
                        Bounds.minZ = MyRect.Left;

                    if ((MyRect.Right > Bounds.maxZ) || FirstCheck)
                        Bounds.maxZ = MyRect.Right;

                    if ((MyRect.Top > Bounds.maxY) || FirstCheck)
                        Bounds.maxY = MyRect.Top;

                    if ((MyRect.Bottom < Bounds.minY) || FirstCheck)
                        Bounds.minY = MyRect.Bottom;

                    FirstCheck = false;
                    break;
                case "IS":
                    if ((MyRect.Left < Bounds.minX) || FirstCheck)
                        Bounds.minX = MyRect.Left;

                    if ((MyRect.Right > Bounds.maxX) || FirstCheck)
                        Bounds.maxX = MyRect.Right;

                    if ((MyRect.Top > Bounds.maxY) || FirstCheck)
                        Bounds.maxY = MyRect.Top;

                    if ((MyRect.Bottom < Bounds.minY) || FirstCheck)
                        Bounds.minY = MyRect.Bottom;

                    FirstCheck = false;
                    break;
                case "SL":
                    if ((MyRect.Left < Bounds.minZ) || FirstCheck)
                        Bounds.minZ = MyRect.Left;

                    if ((MyRect.Right > Bounds.maxZ) || FirstCheck)
                        Bounds.maxZ = MyRect.Right;

                    if ((MyRect.Top > Bounds.maxY) || FirstCheck)
                        Bounds.maxY = MyRect.Top;

                    if ((MyRect.Bottom < Bounds.minY) || FirstCheck)
                        Bounds.minY = MyRect.Bottom;

                    FirstCheck = false;
                    break;
                case "SR":
                    if ((MyRect.Left < Bounds.minZ) || FirstCheck)
                        Bounds.minZ = MyRect.Left;

                    if ((MyRect.Right > Bounds.maxZ) || FirstCheck)
                        Bounds.maxZ = MyRect.Right;

                    if ((MyRect.Top > Bounds.maxY) || FirstCheck)
                        Bounds.maxY = MyRect.Top;

                    if ((MyRect.Bottom < Bounds.minY) || FirstCheck)
                        Bounds.minY = MyRect.Bottom;

                    FirstCheck = false;
                    break;
            }
        }

        /// <summary>
        /// Same plane mapping as CheckSimpleTextBounds, but the rectangle comes from Draw.DrawTxt
        /// called for this component in black.
        /// </summary>
        private void CheckTextBounds(welvaLix.PC.Shape.Graphics.ShapeLegFont LegFont, ref welvaLix.PC.Shape.Graphics.ShapeGraphics Draw, ref welvaLix.PC.Shape.Graphics.Bounds Bounds, ref bool FirstCheck)
        {
            welvaLix.PC.Shape.Graphics.Rect MyRect = new welvaLix.PC.Shape.Graphics.Rect();
            Draw.DrawTxt(this, Draw.GetColor("BLACK"), Draw.Plane, false, true, ref MyRect);
            switch (Strings.UCase(Draw.Plane))
            {
                case "XY":
                    if ((MyRect.Left < Bounds.minX) || FirstCheck)
                        Bounds.minX = MyRect.Left;

                    if ((MyRect.Right > Bounds.maxX) || FirstCheck)
                        Bounds.maxX = MyRect.Right;

                    if ((MyRect.Top > Bounds.maxY) || FirstCheck)
                        Bounds.maxY = MyRect.Top;

                    if ((MyRect.Bottom < Bounds.minY) || FirstCheck)
                        Bounds.minY = MyRect.Bottom;

                    FirstCheck = false;
                    break;
                case "XZ":
                    if ((MyRect.Left < Bounds.minX) || FirstCheck)
                        Bounds.minX = MyRect.Left;

                    if ((MyRect.Right > Bounds.maxX) || FirstCheck)
                        Bounds.maxX = MyRect.Right;

                    if ((MyRect.Top > Bounds.maxZ) || FirstCheck)
                        Bounds.maxZ = MyRect.Top;

                    if ((MyRect.Bottom < Bounds.minZ) || FirstCheck)
                        Bounds.minZ = MyRect.Bottom;

                    FirstCheck = false;
                    break;
                case "YZ":
                    if ((MyRect.Left < Bounds.minZ) || FirstCheck)
                        Bounds.minZ = MyRect.Left;

                    if ((MyRect.Right > Bounds.maxZ) || FirstCheck)
                        Bounds.maxZ = MyRect.Right;

                    if ((MyRect.Top > Bounds.maxY) || FirstCheck)
                        Bounds.maxY = MyRect.Top;

                    if ((MyRect.Bottom < Bounds.minY) || FirstCheck)
                        Bounds.minY = MyRect.Bottom;

                    FirstCheck = false;
                    break;
                case "IS":
                    if ((MyRect.Left < Bounds.minX) || FirstCheck)
                        Bounds.minX = MyRect.Left;

                    if ((MyRect.Right > Bounds.maxX) || FirstCheck)
                        Bounds.maxX = MyRect.Right;

                    if ((MyRect.Top > Bounds.maxY) || FirstCheck)
                        Bounds.maxY = MyRect.Top;

                    if ((MyRect.Bottom < Bounds.minY) || FirstCheck)
                        Bounds.minY = MyRect.Bottom;

                    FirstCheck = false;
                    break;
                case "SL":
                    if ((MyRect.Left < Bounds.minZ) || FirstCheck)
                        Bounds.minZ = MyRect.Left;

                    if ((MyRect.Right > Bounds.maxZ) || FirstCheck)
                        Bounds.maxZ = MyRect.Right;

                    if ((MyRect.Top > Bounds.maxY) || FirstCheck)
                        Bounds.maxY = MyRect.Top;

                    if ((MyRect.Bottom < Bounds.minY) || FirstCheck)
                        Bounds.minY = MyRect.Bottom;

                    FirstCheck = false;
                    break;
                case "SR":
                    if ((MyRect.Left < Bounds.minZ) || FirstCheck)
                        Bounds.minZ = MyRect.Left;

                    if ((MyRect.Right > Bounds.maxZ) || FirstCheck)
                        Bounds.maxZ = MyRect.Right;

                    if ((MyRect.Top > Bounds.maxY) || FirstCheck)
                        Bounds.maxY = MyRect.Top;

                    if ((MyRect.Bottom < Bounds.minY) || FirstCheck)
                        Bounds.minY = MyRect.Bottom;

                    FirstCheck = false;
                    break;
            }
        }

        /// <summary>
        /// Adds each point that Draw.GetWitnessPoints returns for this leg, using the drawing's
        /// horizontal unit, through CheckPointBounds.
        /// </summary>
        private void CheckWitnessBounds(ref welvaLix.PC.Shape.Graphics.ShapeGraphics Draw, ref welvaLix.PC.Shape.Graphics.Bounds Bounds, ref bool FirstCheck)
        {
            welvaLix.PC.Shape.Graphics.Point oPoint;
            
            //collection of points returns all xyz - 
            var oWitnessCollection = new welvaLix.PC.Shape.Collections.PointCollection();

            oWitnessCollection = Draw.GetWitnessPoints(this, Draw.HorizontalUnit);

            foreach(welvaLix.PC.Shape.Graphics.Point currentOPoint in oWitnessCollection)
            {
                oPoint = currentOPoint;
                CheckPointBounds(oPoint, ref Bounds, ref FirstCheck);
            }
        }

        /// <summary>
        /// Adds the end-preparation points at one end of the leg: Position is upper-cased and
        /// matched against coordinate types Position + "EP1" through "EP4", so "s" selects SEP1 to
        /// SEP4. The CoordType comparison is exact and case-sensitive.
        /// </summary>
        private void CheckNewEndPrepBounds(ref welvaLix.PC.Shape.Graphics.Bounds Bounds, ref bool FirstCheck, ref string Position)
        {
            ShapeCoordinate oCoord = null;

            foreach (ShapeCoordinate CurrentOCoord in Coords)
            {
                oCoord = CurrentOCoord;
                string sCoordType = oCoord.CoordType;
                if (sCoordType == Position.ToUpper() + "EP1")
                {
                    CheckPointBounds(oCoord.Point, ref Bounds, ref FirstCheck);
                }
                else if (sCoordType == Position.ToUpper() + "EP2")
                {
                    CheckPointBounds(oCoord.Point, ref Bounds, ref FirstCheck);
                }
                else if (sCoordType == Position.ToUpper() + "EP3")
                {
                    CheckPointBounds(oCoord.Point, ref Bounds, ref FirstCheck);
                }
                else if (sCoordType == Position.ToUpper() + "EP4")
                {
                    CheckPointBounds(oCoord.Point, ref Bounds, ref FirstCheck);
                }
            }//foreach
        }

        /// <summary>
        /// Grows Draw.BoundingCube to cover this leg: the cube is read once, updated through the
        /// helpers and written back before returning. If SimpleElements holds at least one element
        /// only those are measured, lines by their two points and text by its rectangle, and the
        /// method returns without the element-type, end-prep or dimension checks. Otherwise the
        /// points depend on ElemType, both end-prep sets follow, and the dimension text is added
        /// when IncludeDim is true.
        /// </summary>
        public void CheckBounds(ref welvaLix.PC.Shape.Graphics.ShapeGraphics Draw, string sPlane, welvaLix.PC.Shape.Graphics.ShapeLegFont LegFont, bool IncludeDim, ref bool FirstCheck)
        {
            welvaLix.PC.Shape.Graphics.Bounds oBounds = Draw.BoundingCube;

            // UBound at least LBound means the array holds at least one element; an empty array
            // falls through to the element-type checks.
            if (this.SimpleElements != null && Information.UBound((Array)this.SimpleElements, 1) >= Information.LBound((Array)this.SimpleElements, 1))
            {
                SimpleElement SimpleElem = new SimpleElement();
                foreach (SimpleElement currentSimpleElem in this.SimpleElements)
                {
                    SimpleElem = currentSimpleElem;
                    switch (SimpleElem.ElemType)
                    {
                        case SimpleElemType.Line:
                            CheckPointBounds(SimpleElem.Pt1, ref oBounds, ref FirstCheck);
                            CheckPointBounds(SimpleElem.Pt2, ref oBounds, ref FirstCheck);
                            break;
                        case SimpleElemType.Text:
                            CheckSimpleTextBounds(ref SimpleElem, ref LegFont, ref Draw, ref oBounds, ref FirstCheck);
                            break;
                    }
                }
                Draw.BoundingCube = oBounds;
                return;
            }
            //Gen if no simple elems
            string sET = ElemType;
            switch (sET)
            {
                case ShapeModes.Straight:
                    CheckPointBounds(Coords.GetStart(), ref oBounds, ref FirstCheck);
                    CheckPointBounds(Coords.GetEnd(), ref oBounds, ref FirstCheck);
                    break;
                case ShapeModes.Slope:
                    CheckPointBounds(Coords.GetStart(), ref oBounds, ref FirstCheck);
                    CheckPointBounds(Coords.GetEnd(), ref oBounds, ref FirstCheck);
                    break;
                case ShapeModes.Hook90:
                case ShapeModes.FreeFormSlope:
                case ShapeModes.RadiusWitness:
                    CheckPointBounds(Coords.GetStart(), ref oBounds, ref FirstCheck);
                    CheckPointBounds(Coords.GetEnd(), ref oBounds, ref FirstCheck);
                    break;
                case ShapeModes.Hook135:
                    CheckPointBounds(Coords.GetStart2(), ref oBounds, ref FirstCheck);
                    CheckPointBounds(Coords.GetEnd2(), ref oBounds, ref FirstCheck);
                    CheckRadiusBounds(Coords.GetStart(), Coords.GetCenter(), Coords.GetEnd(), DwgArcAngle, DwgArcRadius, Direction, ref Draw, ref oBounds, ref FirstCheck);
                    break;
                case ShapeModes.Hook180:
                    CheckPointBounds(Coords.GetStart2(), ref oBounds, ref FirstCheck);
                    CheckPointBounds(Coords.GetEnd2(), ref oBounds, ref FirstCheck);
                    CheckRadiusBounds(Coords.GetStart(), Coords.GetCenter(), Coords.GetEnd(), DwgArcAngle, DwgArcRadius, Direction, ref Draw, ref oBounds, ref FirstCheck);
                    break;
                case ShapeModes.Radius:
                    CheckRadiusBounds(Coords.GetStart(), Coords.GetCenter(), Coords.GetEnd(), DwgArcAngle, DwgArcRadius, Direction, ref Draw, ref oBounds, ref FirstCheck);
                    break;
                case ShapeModes.T3:
                    // T3 arcs are sampled with a fixed 210 degree sweep rather than DwgArcAngle,
                    // once from Start about Center and once from Start2 about Center2, both ending
                    // at End.
                    CheckRadiusBounds(Coords.GetStart(), Coords.GetCenter(), Coords.GetEnd(), 210, DwgArcRadius, Direction, ref Draw, ref oBounds, ref FirstCheck);
                    CheckRadiusBounds(Coords.GetStart2(), Coords.GetCenter2(), Coords.GetEnd(), 210, DwgArcRadius, Direction, ref Draw, ref oBounds, ref FirstCheck);
                    break;
                case ShapeModes.UBar:
                    CheckPointBounds(Coords.GetStart2(), ref oBounds, ref FirstCheck);
                    CheckPointBounds(Coords.GetStart(), ref oBounds, ref FirstCheck);
                    CheckPointBounds(Coords.GetEnd(), ref oBounds, ref FirstCheck);
                    CheckPointBounds(Coords.GetEnd2(), ref oBounds, ref FirstCheck);
                    CheckRadiusBounds(Coords.GetStart(), Coords.GetCenter(), Coords.GetEnd(), DwgArcAngle, DwgArcRadius, Direction, ref Draw, ref oBounds, ref FirstCheck);
                    break;
                case ShapeModes.ArcedWitness:
                    CheckPointBounds(Coords.GetStart(), ref oBounds, ref FirstCheck);
                    CheckPointBounds(Coords.GetEnd(), ref oBounds, ref FirstCheck);
                    CheckPointBounds(Coords.GetStart2(), ref oBounds, ref FirstCheck);
                    CheckPointBounds(Coords.GetEnd2(), ref oBounds, ref FirstCheck);
                    CheckRadiusBounds(Coords.GetStart(), Coords.GetCenter(), Coords.GetEnd(), DwgArcAngle, DwgArcRadius, Direction, ref Draw, ref oBounds, ref FirstCheck);
                    break;
                case ShapeModes.DiagWitness:
                    CheckWitnessBounds(ref Draw, ref oBounds, ref FirstCheck);
                    break;
                case ShapeModes.EndPrep:
                    CheckPointBounds(Coords.GetStart(), ref oBounds, ref FirstCheck);
                    CheckPointBounds(Coords.GetEnd(), ref oBounds, ref FirstCheck);
                    CheckPointBounds(Coords.GetStart2(), ref oBounds, ref FirstCheck);
                    CheckPointBounds(Coords.GetEnd2(), ref oBounds, ref FirstCheck);
                    break;
                // FreeFormIn, FreeFormOut and GraphicOnly add nothing in this switch; for them
                // only the end-prep points and the optional dimension text count.
                case ShapeModes.FreeFormIn:
                    ////Takes care of itself below
                    break;
                case ShapeModes.FreeFormOut:
                    ////Takes care of itself below
                    break;
                case ShapeModes.FreeFormText:
                    CheckTextBounds(LegFont, ref Draw, ref oBounds, ref FirstCheck);
                    break;
                case ShapeModes.GraphicOnly:
                    ////Takes care of itself below
                    break;
                case ShapeModes.RectangularSpiral:
                    CheckPointBounds(Coords.GetStart(), ref oBounds, ref FirstCheck);
                    CheckPointBounds(Coords.GetEnd(), ref oBounds, ref FirstCheck);
                    break;
                case ShapeModes.Spiral:
                    CheckPointBounds(Coords.GetStart(), ref oBounds, ref FirstCheck);
                    CheckPointBounds(Coords.GetEnd(), ref oBounds, ref FirstCheck);
                    break;
                case ShapeModes.Witness:
                    CheckWitnessBounds(ref Draw, ref oBounds, ref FirstCheck);
                    break;
            }//switch

            // The position strings go into locals because CheckNewEndPrepBounds takes them by
            // reference; start-side points are added first, then end-side ones.
            string txt;
            txt = "S";
            CheckNewEndPrepBounds(ref oBounds, ref FirstCheck, ref txt);
            string place;
            place = "E";
            CheckNewEndPrepBounds(ref oBounds, ref FirstCheck, ref place);
            if (IncludeDim)
            {
                CheckTextBounds(LegFont, ref Draw, ref oBounds, ref FirstCheck);
            }
            Draw.BoundingCube = oBounds;
        }

        /// <summary>
        /// Resets the leg through its property setters, so the row, Dimension object and child
        /// collections change together. Coords and Flags are emptied first, so the later LegName
        /// and ShpNameKey setters have no children to restamp and IsCritical finds no flag to
        /// remove. ShpNameKey becomes -1 after Utilities.vIntKey, ElemType Straight and Direction
        /// Clockwise. OrigCoords, the saved original arc values, BaseLegNum, PinSz, BarDiam,
        /// SimpleElements and Calculated are left as they were.
        /// </summary>
        public void Clear()
        {
            this.Arrows = "";
            this.Base = "";
            this.Coords.Clear();
            this.DimJustifyHorz = "";
            this.DimJustifyVert = "";
            this.Direction = welvaLix.PC.Shape.Graphics.DirectionConstants.Clockwise;
            this.Display = "";
            this.DwgArcAngle = 0;
            this.DwgArcRadius = 0d;
            this.ElemType = welvaLix.PC.Shape.ShapeModes.Straight;
            this.Flags.Clear();
            this.IsCritical = false;
            this.KeyIn = "";
            this.LegName = "";
            this.Length = 0;
            
            this.SavedMMLength = 0;
            this.ShpNameKey = -1;
            this.UML = "";
            this.WitnessPlane = "";
        }

        /// <summary>
        /// Makes this leg a copy of another. Existing coordinates, original coordinates and flags
        /// are deleted one at a time from the last index down, so each deletion leaves the indices
        /// still to visit unchanged, and the collections are then cleared. New ShapeCoordinate and
        /// ShapeFlag objects are built from each source item, so the two legs hold distinct child
        /// instances. Scalar properties go through their setters, including ElemType's validation.
        /// </summary>
        public void Copy(ShapeComponent component)
        {
            int i = 0;

            for(i = Coords.Count() - 1; i >= 0; i -= 1)
            {
                Coords.Delete(Coords[i]);
            }

            for (i = OrigCoords.Count() - 1; i >= 0; i--)
            {
                OrigCoords.Delete(OrigCoords[i]);
            }

            for (i = Flags.Count() - 1; i >= 0; i--)
            {
                Flags.Delete(Flags[i]);
            }

            ShapeCoordinate oCoord;
            ShapeFlag oFlag;

            Arrows = component.Arrows;
            Base = component.Base;

            Coords.Clear();
            foreach (ShapeCoordinate curOCoord in component.Coords)
            {
                oCoord = curOCoord;
                Coords.Add(new ShapeCoordinate(oCoord));
            }

            OrigCoords.Clear();
            foreach (ShapeCoordinate curOCoord1 in component.OrigCoords)
            {
                oCoord = curOCoord1;
                OrigCoords.Add(new ShapeCoordinate(oCoord));
            }

            DimJustifyHorz = component.DimJustifyHorz;
            DimJustifyVert = component.DimJustifyVert;
            DimType = component.DimType;
            Direction = component.Direction;
            Display = component.Display;
            // These flag-backed setters add or change flags in the current collection, but Flags
            // is cleared and rebuilt from the source right after, so the final flag set is exactly
            // the copies of the source's flags.
            DspElemDimFront = component.DspElemDimFront;
            DspElemDimIso = component.DspElemDimIso;
            DspElemDimSide = component.DspElemDimSide;
            DspElemDimTop = component.DspElemDimTop;
            DwgArcAngle = component.DwgArcAngle;
            OrigDwgArcAngle = component.OrigDwgArcAngle;
            DwgArcRadius = component.DwgArcRadius;
            OrigDwgArcRadius = component.DwgArcRadius;
            ElemType = component.ElemType;

            Flags.Clear();
            foreach (ShapeFlag currentOFlag in component.Flags)
            {
                oFlag = currentOFlag;
                Flags.Add(new ShapeFlag(oFlag));
            }

            // IsCritical runs after the flag rebuild and only re-applies the source's state to the
            // copied Crit flag. LegName and ShpNameKey are set last, so their setters stamp every
            // copied flag and coordinate with this leg's name and key.
            IsCritical = component.IsCritical;
            KeyIn = component.KeyIn;
            LegName = component.LegName;
            Length = component.Length;
            
            SavedMMLength = component.SavedMMLength;
            ShpNameKey = component.ShpNameKey;
            UML = component.UML;
            WitnessPlane = component.WitnessPlane;
            this.Calculated = component.Calculated;
        }

        /// <summary>
        /// Replaces only the current coordinates and the radius with those of another leg;
        /// OrigCoords, the arc angle and all other properties stay as they were, and the new
        /// coordinates are not restamped with this leg's name or key here.
        /// </summary>
        public void CopyPoints(ShapeComponent component)
        {

            Coords.Clear();
            foreach (ShapeCoordinate oCoord in component.Coords)
            {             
                var oNewCoord = new ShapeCoordinate(oCoord);                
                Coords.Add(oNewCoord);
            }
            DwgArcRadius = component.DwgArcRadius;
        }

        /// <summary>
        /// Smallest X among this leg's drawing points. Coordinates of type Ld1, Ld2, Ld3, DmT, DmS,
        /// Dim and Iso are skipped by exact, case-sensitive comparison, and so are points with X of
        /// 9000 or more. The first accepted point seeds the result, so X values 50, 9999 and -20
        /// give -20; with no accepted point the result is 0.
        /// </summary>
        public double GetLeftMostPointXYPlane()
        {
            bool bFirstPoint = true;
            double dLeft = default;
            foreach (ShapeCoordinate currentOCoord in objCoords)
            {
                var oCoord = currentOCoord;
                if ((Strings.StrComp(oCoord.CoordType, "Ld1")) != 0 && ((Strings.StrComp(oCoord.CoordType, "Ld2")) != 0) && ((Strings.StrComp(oCoord.CoordType, "Ld3")) != 0) && ((Strings.StrComp(oCoord.CoordType, "DmT")) != 0) && ((Strings.StrComp(oCoord.CoordType, "DmS")) != 0) && ((Strings.StrComp(oCoord.CoordType, "Dim")) != 0) && ((Strings.StrComp(oCoord.CoordType, "Iso")) != 0))
                {
                    if (bFirstPoint && (oCoord.Point.X < 9000d))
                    {
                        dLeft = oCoord.Point.X;
                        bFirstPoint = false;
                        
                    }
                    else if (oCoord.Point.X < dLeft && (oCoord.Point.X < 9000d))
                    {
                        dLeft = oCoord.Point.X;
                    }
                }
            }
            return dLeft;
        }

        /// <summary>
        /// Largest Y among the same points, skipping the same coordinate types and any Y of 9000 or
        /// more, and returning 0 when nothing qualifies.
        /// </summary>
        public double GetTopMostPointXYPlane()
        {
            bool bFirstPoint = true;
            double dTop = default;
            foreach (ShapeCoordinate currentOCoord in objCoords)
            {
                var oCoord = currentOCoord;

                if ((string.Compare(oCoord.CoordType, "Ld1") != 0) && (string.Compare(oCoord.CoordType, "Ld2") != 0) && (string.Compare(oCoord.CoordType, "Ld3") != 0) && (string.Compare(oCoord.CoordType, "DmT") != 0) && (string.Compare(oCoord.CoordType, "DmS") != 0) && (string.Compare(oCoord.CoordType, "Dim") != 0) && (string.Compare(oCoord.CoordType, "Iso") != 0))
                    {
                        if (bFirstPoint && (oCoord.Point.Y < 9000d))
                        {
                            dTop = oCoord.Point.Y;
                            bFirstPoint = false;
                            
                        }
                        else if ((oCoord.Point.Y > dTop) & (oCoord.Point.Y < 9000d))
                        {
                            dTop = oCoord.Point.Y;
                        }
                    }
            }
            return dTop;
        }

        /// <summary>
        /// In the XZ view the leftmost value is again the smallest X, with the same exclusions and
        /// the same 0 result when nothing qualifies.
        /// </summary>
        public double GetLeftMostPointXZPlane()
        {
            bool bFirstPoint = true;
            double dLeft = default;
            foreach (ShapeCoordinate currentOCoord in objCoords)
            {
                var oCoord = currentOCoord;
                if ((Strings.StrComp(oCoord.CoordType, "Ld1")) != 0 && ((Strings.StrComp(oCoord.CoordType, "Ld2")) != 0) && ((Strings.StrComp(oCoord.CoordType, "Ld3")) != 0) && ((Strings.StrComp(oCoord.CoordType, "DmT")) != 0) && ((Strings.StrComp(oCoord.CoordType, "DmS")) != 0) && ((Strings.StrComp(oCoord.CoordType, "Dim")) != 0) && ((Strings.StrComp(oCoord.CoordType, "Iso")) != 0))
                {
                    if (bFirstPoint && (oCoord.Point.X < 9000d))
                    {
                        dLeft = oCoord.Point.X;
                        bFirstPoint = false;
                        
                    }
                    else if (oCoord.Point.X < dLeft && (oCoord.Point.X < 9000d))
                    {
                        dLeft = oCoord.Point.X;
                    }
                }
            }
            return dLeft;
        }

        /// <summary>
        /// In the XZ view the topmost value is the largest Z, skipping the excluded types and any Z
        /// of 9000 or more.
        /// </summary>
        public double GetTopMostPointXZPlane()
        {
            bool bFirstPoint = true;
            double dTop = default;
            foreach (ShapeCoordinate currentOCoord in objCoords)
            {
                var oCoord = currentOCoord;

                if ((string.Compare(oCoord.CoordType, "Ld1") != 0) && (string.Compare(oCoord.CoordType, "Ld2") != 0) && (string.Compare(oCoord.CoordType, "Ld3") != 0) && (string.Compare(oCoord.CoordType, "DmT") != 0) && (string.Compare(oCoord.CoordType, "DmS") != 0) && (string.Compare(oCoord.CoordType, "Dim") != 0) && (string.Compare(oCoord.CoordType, "Iso") != 0))
                    {
                        if ((bFirstPoint & (oCoord.Point.Z < 9000d)))
                        {
                            dTop = oCoord.Point.Z;
                            bFirstPoint = false;
                            
                        }
                        else if ((oCoord.Point.Z > dTop & oCoord.Point.Z < 9000d))
                        {
                            dTop = oCoord.Point.Z;
                        }
                    }
            }
            return dTop;
        }

        /// <summary>
        /// In the YZ view the horizontal axis is Z, so the leftmost value is the smallest Z, with
        /// the same exclusions.
        /// </summary>
        public double GetLeftMostPointYZPlane()
        {
            bool bFirstPoint = true;
            double dLeft = default;
            foreach (ShapeCoordinate currentOCoord in objCoords)
            {
                var oCoord = currentOCoord;
                if ((Strings.StrComp(oCoord.CoordType, "Ld1")) != 0 && ((Strings.StrComp(oCoord.CoordType, "Ld2")) != 0) && ((Strings.StrComp(oCoord.CoordType, "Ld3")) != 0) && ((Strings.StrComp(oCoord.CoordType, "DmT")) != 0) && ((Strings.StrComp(oCoord.CoordType, "DmS")) != 0) && ((Strings.StrComp(oCoord.CoordType, "Dim")) != 0) && ((Strings.StrComp(oCoord.CoordType, "Iso")) != 0))
                {
                    if (bFirstPoint && (oCoord.Point.Z < 9000d))
                    {
                        dLeft = oCoord.Point.Z;
                        bFirstPoint = false;
                        
                    }
                    else if ((oCoord.Point.Z < dLeft & (oCoord.Point.Z < 9000d)))
                    {
                        dLeft = oCoord.Point.Z;
                    }
                }
            }
            return dLeft;
        }

        /// <summary>
        /// In the YZ view the vertical axis is Y, so the topmost value is the largest Y, with the
        /// same exclusions.
        /// </summary>
        public double GetTopMostPointYZPlane()
        {
            bool bFirstPoint = true;
            double dTop = default;
            foreach (ShapeCoordinate currentOCoord in objCoords)
            {
                var oCoord = currentOCoord;

                if ((string.Compare(oCoord.CoordType, "Ld1") != 0) && (string.Compare(oCoord.CoordType, "Ld2") != 0) && (string.Compare(oCoord.CoordType, "Ld3") != 0) && (string.Compare(oCoord.CoordType, "DmT") != 0) && (string.Compare(oCoord.CoordType, "DmS") != 0) && (string.Compare(oCoord.CoordType, "Dim") != 0) && (string.Compare(oCoord.CoordType, "Iso") != 0))
                {
                    if ((bFirstPoint & (oCoord.Point.Y < 9000d)))
                    {
                        dTop = oCoord.Point.Y;
                        bFirstPoint = false;
                        
                    }
                    else if ((oCoord.Point.Y > dTop & oCoord.Point.Y < 9000d))
                    {
                        dTop = oCoord.Point.Y;
                    }
                }
            }
            return dTop;
        }

        /// <summary>
        /// Same formatting as get_DisplayLength, but returns the Dimension's text without passing
        /// it through Utilities.vTStr.
        /// </summary>
        private string GetDisplayLength(bool QtrsAsFractions=false)
        {
            return m_dim.get_DisplayLength(this.UML, QtrsAsFractions);
        }

        #endregion
        
        #region  "  IComparer  "

        /// <summary>
        /// Orders legs so that ordinary names come first in case-insensitive order, then CMP, then
        /// PTL; the special names are matched after trimming and case-sensitively, while the final
        /// comparison uses the untrimmed names. For example B, PTL, a and CMP sort as a, B, CMP,
        /// PTL, and two CMP legs or two PTL legs compare equal. A null argument sorts after this
        /// leg is placed, returning 1, and a non-ShapeComponent argument throws
        /// InvalidCastException from the cast.
        /// </summary>
        public int CompareTo(object obj)
        {
            //  Can use with an Array, ArrayList, or List(Of ShapeComponent)
            if (obj == null)
                return 1;

            ShapeComponent src = (ShapeComponent)obj;
            int ret = 0;

            if ((this.LegName.Trim().Equals(src.LegName.Trim())) & ((this.LegName.Trim().Equals("CMP")) | (this.LegName.Trim().Equals("PTL"))))
            {
                ret = 0;
            }
            else if ((this.LegName.Trim().Equals("CMP")) & (src.LegName.Trim().Equals("PTL")))
            {
                ret = -1;
            }
            else if ((this.LegName.Trim().Equals("CMP")) & !(src.LegName.Trim().Equals("PTL")))
            {
                ret = 1;
            }
            else if (!(this.LegName.Trim().Equals("CMP")) & (src.LegName.Trim().Equals("PTL")))
            {
                ret = -1;
            }
            else if ((this.LegName.Trim().Equals("PTL")) & (src.LegName.Trim().Equals("CMP")))
            {
                ret = 1;
            }
            else if ((this.LegName.Trim().Equals("PTL")) & !(src.LegName.Trim().Equals("CMP")))
            {
                ret = 1;
            }
            else if (!(this.LegName.Trim().Equals("PTL")) & (src.LegName.Trim().Equals("CMP")))
            {
                ret = -1;
            }
            else
            {
                ret = String.Compare(this.LegName, src.LegName, true);
            }
            return ret;
        }

        /// <summary>
        /// Both interface implementations forward to the public CompareTo, so COM and .NET sorting
        /// use the same order.
        /// </summary>
        int _ShapeComponent.CompareTo(object obj)
        {
            return this.CompareTo(obj);
        }

        int IComparable.CompareTo(object obj)
        {
            return this.CompareTo(obj);
        }

        #region  "  Additional Code  "
        /// <summary>
        /// Plain flag with no logic of its own; Copy transfers it and nothing else here reads or
        /// sets it.
        /// </summary>
        public bool Calculated
        {
            get
            {
                return this.bCalculated;
            }
            set
            {
                this.bCalculated = value;
            }
        }  
        #endregion

        #endregion "IComparer Implementation"

        #region "  COM Interface  "
        /// <summary>
        /// Dispatch interface that COM clients bind to; late-bound callers reach members by these
        /// DispId numbers, so existing numbers must not be reused or reassigned. Number 20 is not
        /// assigned, and get_DisplayLength, Owner, ComponentDataRow, ScaleFactor and
        /// ConvertPointsToAbsolute are not exposed through it.
        /// </summary>
        [ComVisible(true)]
        [Guid(ShapeComponent.InterfaceId)]
        public interface _ShapeComponent
        {
            [DispId(1)]
            int ShpNameKey { get; set; }
            [DispId(2)]
            string LegName { get; set; }
            [DispId(3)]
            string ElemType { get; set; }
            [DispId(4)]
            string Base { get; set; }
            [DispId(5)]
            int BaseLegNum { get; set; }
            [DispId(6)]
            string DimJustifyHorz { get; set; }
            [DispId(7)]
            string DimJustifyVert { get; set; }
            [DispId(8)]
            string Arrows { get; set; }
            [DispId(9)]
            string WitnessPlane { get; set; }
            [DispId(10)]
            int DwgArcAngle { get; set; }
            [DispId(11)]
            int OrigDwgArcAngle { get; set; }
            [DispId(12)]
            double DwgArcRadius { get; set; }
            [DispId(13)]
            double OrigDwgArcRadius { get; set; }
            [DispId(14)]
            double DwgArcRadius2 { get; }
            [DispId(15)]
            welvaLix.PC.Shape.Graphics.DirectionConstants Direction { get; set; }
            [DispId(16)]
            string Display { get; set; }
            [DispId(17)]
            string KeyIn { get; set; }
            [DispId(18)]
            welvaLix.PC.Common.Dimension.DimensionType DimType { get; set; }
            [DispId(19)]
            int Length { get; set; }
            [DispId(21)]
            string UML { get; set; }
            [DispId(22)]
            int SavedMMLength { get; set; }
            [DispId(23)]
            int PinSz { get; set; }
            [DispId(24)]
            double BarDiam { get; set; }
            [DispId(25)]
            SimpleElement[] SimpleElements { get; set; }
            [DispId(26)]
            bool IsCritical { get; set; }
            [DispId(27)]
            bool IsRequired { get; set; }
            [DispId(28)]
            bool IsRunOut { get; set; }
            [DispId(29)]
            welvaLix.PC.Shape.Collections.FlagCollection Flags { get; set; }
            [DispId(30)]
            welvaLix.PC.Shape.Collections.CoordinateCollection Coords { get; set; }
            [DispId(31)]
            welvaLix.PC.Shape.Collections.CoordinateCollection OrigCoords { get; set; }
            [DispId(32)]
            bool HasLeader { get; }
            [DispId(33)]
            bool DspElem { get; set; }
            [DispId(34)]
            bool DspElemDim { get; set; }
            [DispId(35)]
            bool DspElemDimFront { get; set; }
            [DispId(36)]
            bool DspElemDimTop { get; set; }
            [DispId(37)]
            bool DspElemDimSide { get; set; }
            [DispId(38)]
            bool DspElemDimIso { get; set; }
            [DispId(39)]
            bool DspOnRpt { get; set; }
            [DispId(40)]
            bool DspOnScrn { get; set; }
            [DispId(41)]
            bool EnabOnScrn { get; set; }
            [DispId(42)]
            string Plane(welvaLix.PC.Shape.Graphics.ShapeGraphics Draw);
            [DispId(43)]
            bool GetLegDisplayFlag(ref welvaLix.PC.Shape.Graphics.DrawModeTypes DrawMode, ref string Plane);
            [DispId(44)]
            bool GetDimDisplayFlag(ref welvaLix.PC.Shape.Graphics.DrawModeTypes DrawMode, ref string Plane);
            [DispId(45)]
            void ScaleToLength(welvaLix.PC.Shape.Collections.ComponentCollection Components, welvaLix.PC.Shape.Collections.RuleCollection Rules, welvaLix.PC.Shape.Graphics.ShapeGraphics Draw);
            [DispId(46)]
            void ConvertPointsToRelative(ShapeComponent oComp);
            [DispId(47)]
            void CheckBounds(ref welvaLix.PC.Shape.Graphics.ShapeGraphics Draw, string sPlane, welvaLix.PC.Shape.Graphics.ShapeLegFont LegFont, bool IncludeDim, ref bool FirstCheck);
            [DispId(48)]
            void Clear();
            [DispId(49)]
            void Copy(ShapeComponent component);
            [DispId(50)]
            void CopyPoints(ShapeComponent component);
            [DispId(51)]
            double GetLeftMostPointXYPlane();
            [DispId(52)]
            double GetTopMostPointXYPlane();
            [DispId(53)]
            double GetLeftMostPointXZPlane();
            [DispId(54)]
            double GetTopMostPointXZPlane();
            [DispId(55)]
            double GetLeftMostPointYZPlane();
            [DispId(56)]
            double GetTopMostPointYZPlane();
            [DispId(57)]
            int CompareTo(object obj);
            [DispId(58)]
            bool Calculated { get; set; }
        }
        #endregion
    }
}
