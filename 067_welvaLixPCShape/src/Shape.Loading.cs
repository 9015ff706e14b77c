/*
 * Loads one shape's records from the database into the shared m_ShapeDataSet and builds its
 * component model, then reads bend dimensions and pin size onto those components and steers the
 * viewing camera. GetShapeInfo clears and refills the dataset tables for one key, rebuilds
 * Components with legs ahead of witnesses, and attaches coordinate and flag rows to each component
 * by leg name. The OrigCoords snapshot taken there is what RestoreOriginalCoordinates later copies
 * back. GetBendDimensions matches dimension rows to components by leg name, so it only has an
 * effect once Components is loaded. SetCamera, MoveCamera and SetHomePoint move the Camera point
 * among preset views, orbit it in fixed steps, and record the HomePoint that both loading and the
 * HOME preset return to.
 */
using System;

using System.Data;
using System.Data.SqlClient;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

using welvaLix.PC.Framework;
using welvaLix.PC.MiscFunctions;

using welvaLix.PC.Shape.DAL;
using welvaLix.PC.Shape.DAL.ShapeDSTableAdapters;

using welvaLix.PC.Common.BendClass;
using welvaLix.PC.Common.BendClass.DAL;

using welvaLix.PC.Shape.Graphics;
using welvaLix.PC.Shape.Collections;
using System.Drawing;


namespace welvaLix.PC.Shape
{
    public partial class Shape : _Shape, IShapeCreateModify, IDisposable
    {
        /// <summary>
        /// Returns 1 when the shape is loaded and -1 when any step throws, after the exception text
        /// has been shown in a message box; on failure the dataset and Components may be left
        /// partly filled.
        /// </summary>
        public int GetShapeInfo(int ShpNameKey)
        {
            // Call this method to get shape information

            tasShapeNameTableAdapter tasShapeNameTableAdapter = new tasShapeNameTableAdapter(this.ConnectionString);
            tasShapeHomeTableAdapter tasShapeHomeTableAdapter = new tasShapeHomeTableAdapter(this.ConnectionString);
            tasShapeLocBCTableAdapter tasShapeLocBCTableAdapter = new tasShapeLocBCTableAdapter(this.ConnectionString);
            tasShapeCompTableAdapter tasShapeCompTableAdapter = new tasShapeCompTableAdapter(this.ConnectionString);
            tasShapeFlagTableAdapter tasShapeFlagTableAdapter = new tasShapeFlagTableAdapter(this.ConnectionString);
            tasShapeEqTableAdapter tasShapeEqTableAdapter = new tasShapeEqTableAdapter(this.ConnectionString);
            tasShapeCoordTableAdapter tasShapeCoordTableAdapter = new tasShapeCoordTableAdapter(this.ConnectionString);
            ComponentCollection LegsColl, WitsColl;
            LegsColl = new ComponentCollection();
            WitsColl = new ComponentCollection();
            ShapeComponent x = new ShapeComponent();

            try
            {
                // If the name table already holds rows from an earlier load, all seven tables are
                // emptied first so that rows of the previous shape do not mix with the ones about
                // to be filled.
                this.m_ShapeNameData = m_ShapeDataSet.tasShapeName;

                if (this.m_ShapeNameData.Rows.Count > 0)
                {
                    m_ShapeDataSet.tasShapeCoord.Clear();
                    m_ShapeDataSet.tasShapeFlag.Clear();
                    m_ShapeDataSet.tasShapeEq.Clear();
                    m_ShapeDataSet.tasShapeComp.Clear();
                    m_ShapeDataSet.tasShapeHome.Clear();
                    m_ShapeDataSet.tasShapeLocBC.Clear();
                    m_ShapeDataSet.tasShapeName.Clear();
                }

                // Each adapter fills its own table with only the rows for ShpNameKey; the later
                // steps read from these tables rather than from the database.
                tasShapeNameTableAdapter.FillByShpNameKey(this.m_ShapeDataSet.tasShapeName, ShpNameKey);
                tasShapeHomeTableAdapter.FillByShpNameKey(m_ShapeDataSet.tasShapeHome, ShpNameKey);
                tasShapeLocBCTableAdapter.FillByShpNameKey(m_ShapeDataSet.tasShapeLocBC, ShpNameKey);
                tasShapeCompTableAdapter.FillByShpNameKey(m_ShapeDataSet.tasShapeComp, ShpNameKey);
                tasShapeFlagTableAdapter.FillByShpNameKey(m_ShapeDataSet.tasShapeFlag, ShpNameKey);
                tasShapeEqTableAdapter.FillByShpNameKey(m_ShapeDataSet.tasShapeEq, ShpNameKey);
                tasShapeCoordTableAdapter.FillByShpNameKey(m_ShapeDataSet.tasShapeCoord, ShpNameKey);

                tasShapeNameTableAdapter.Dispose();
                tasShapeHomeTableAdapter.Dispose();
                tasShapeLocBCTableAdapter.Dispose();
                tasShapeCompTableAdapter.Dispose();
                tasShapeFlagTableAdapter.Dispose();
                tasShapeEqTableAdapter.Dispose();
                tasShapeCoordTableAdapter.Dispose();

                // Home is replaced only when a home row exists; with no row the previous Home
                // object stays in place.
                if (m_ShapeDataSet.tasShapeHome.Count > 0)
                {
                    this.Home = new ShapeHome(m_ShapeDataSet.tasShapeHome[0]);
                    this.Home.ShapeHomeDataRow = m_ShapeDataSet.tasShapeHome[0];
                }

                // Every load starts the view from the stored home point, copied into the existing
                // Camera object.
                Camera.Copy(HomePoint);

                LocationBendClass objLocationBendClass = new LocationBendClass(ConnectionString);
                objLocationBendClass.FillLocationBendClassByShpKey(dsLocBC.tasShpLocBC, ShpNameKey);

                // This loads each ShapeComponent and also the leg coordinates
                Components = new Collections.ComponentCollection(m_ShapeDataSet.tasShapeComp);

                // The shape counts as on-the-fly when it has no component rows, or when it has
                // components but no coordinate rows at all.
                this.IsOnTheFly = (this.Components.Count() <= 0);

                if (!this.IsOnTheFly)
                    this.IsOnTheFly = (this.m_ShapeDataSet.tasShapeCoord.Rows.Count <= 0);


                // Runs whatever value IsOnTheFly has just been given.
                this.CreateOTFLegs();

                // Rules are built from the equation rows before SetComponentTypeBasedOnRules runs,
                // since that call follows directly on the new collection.
                Rules = new RuleCollection(m_ShapeDataSet.tasShapeEq);
                this.SetComponentTypeBasedOnRules();

                // The loaded components are split into legs and witnesses and Components is then
                // refilled legs first, so components loaded as W1, A, B with W1 a witness end up
                // ordered A, B, W1, each with Owner set to this shape.
                this.ParseComponentsToLegsAndWitnesses(ref LegsColl, ref WitsColl);

                Components.Clear();
                foreach (ShapeComponent x_loopVariable in LegsColl)
                {
                    x = x_loopVariable;
                    this.Components.Add(x);
                    x.Owner = this;
                }

                foreach (ShapeComponent x_loopVariable in WitsColl)
                {
                    x = x_loopVariable;
                    Components.Add(x);
                    x.Owner = this;
                }

                // Coordinates and flags are matched to a component through its leg name, so two
                // components sharing a leg name would both receive the same rows.
                foreach (ShapeComponent SC in Components)
                {
                    foreach (ShapeDS.tasShapeCoordRow CoordRow in
                        m_ShapeDataSet.tasShapeCoord.GetCoordsByLegName(SC.LegName.ToString()))
                    {
                        SC.Coords.Add(new ShapeCoordinate(CoordRow));
                    }

                    // OrigCoords is built from Coords right after loading and before any edit;
                    // RestoreOriginalCoordinates reads it later.
                    SC.OrigCoords = new CoordinateCollection(SC.Coords);

                    foreach (ShapeDS.tasShapeFlagRow FlagRow in
                        m_ShapeDataSet.tasShapeFlag.GetFlagsByLegName(SC.LegName.ToString()))
                    {
                        SC.Flags.Add(new ShapeFlag(FlagRow));
                    }
                }


                // Font name and size are reset so they are looked up again for the newly loaded
                // shape.
                m_FontName = string.Empty;
                m_FontSize = 0;

                return 1;

            }
            catch (System.Exception ex)
            {
                Interaction.MsgBox(ex.Message, MsgBoxStyle.OkOnly, null);
                return -1;
            }
            finally
            {
                // Runs on success and on failure alike; the adapters are disposed and the local
                // collections released.
                tasShapeNameTableAdapter.Dispose();
                tasShapeHomeTableAdapter.Dispose();
                tasShapeLocBCTableAdapter.Dispose();
                tasShapeCompTableAdapter.Dispose();
                tasShapeFlagTableAdapter.Dispose();
                tasShapeEqTableAdapter.Dispose();
                tasShapeCoordTableAdapter.Dispose();
                LegsColl = null;
                WitsColl = null;
                x = null;
            }
        }

        /// <summary>
        /// Forces a full garbage collection on request.
        /// </summary>
        public void ShapeGC()
        {
            GC.Collect();
        }

        /// <summary>
        /// For each component, the drawing arc angle and radius are set back to their saved values,
        /// and each current coordinate takes the X, Y and Z of the first saved coordinate with the
        /// same CoordType. For example, a modified "S" point is reset from the saved "S" point. A
        /// coordinate whose type has no saved match is left as it is.
        /// </summary>
        public void RestoreOriginalCoordinates()
        {
            // This sub routine restores an Off-The-Fly shape
            // after editing has been done and the dialog is closed

            ShapeComponent SC = null;
            ShapeCoordinate original = null;
            ShapeCoordinate modified = null;

            foreach (ShapeComponent x_loopVariable in this.Components)
            {
                SC = x_loopVariable;
                SC.DwgArcAngle = SC.OrigDwgArcAngle;
                SC.DwgArcRadius = SC.OrigDwgArcRadius;

                foreach (ShapeCoordinate modified_loopVariable in SC.Coords)
                {
                    modified = modified_loopVariable;
                    foreach (ShapeCoordinate original_loopVariable in SC.OrigCoords)
                    {
                        original = original_loopVariable;
                        if ((string)original.CoordType == (string)modified.CoordType)
                        {
                            modified.Point.X = original.Point.X;
                            modified.Point.Y = original.Point.Y;
                            modified.Point.Z = original.Point.Z;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses one open connection for three queries in turn. Which rows are read is chosen the
        /// same way each time: VaryKey and VaryItemNo both above zero select the variation rows,
        /// otherwise a positive DefLibraryKey selects library rows, and otherwise RelKey is used.
        /// The library and RelKey cases also filter on BarMark.
        /// </summary>
        public void GetBendDimensions(
                        int RelKey, int DefLibraryKey, int VaryKey, int VaryItemNo, string BarMark)
        {
            // This procedure gets the HvyLgtStr
            // which determines the pin size to be used

            string strSQL = string.Empty;
            SqlConnection SQLConn = default(SqlConnection);
            SqlCommand SQLComm = default(SqlCommand);
            SqlDataReader SQLRdr = default(SqlDataReader);
            int BarSzKey = -1;
            int CtgKey = -1;
            string DimName = string.Empty;
            int CritDim = 0;
            int DimLgth = 0;
            ShapeComponent x = null;

            x = null;
            DimName = string.Empty;
            CritDim = 0;
            DimLgth = 0;

            SQLConn = new SqlConnection(this.ConnectionString);
            SQLComm = null;
            SQLRdr = null;

            BarSzKey = -1;
            CtgKey = -1;

            SQLConn.Open();

            // In the variation case the bar query filters on VaryKey alone.
            if ((VaryKey > 0) & (VaryItemNo > 0))
            {
                strSQL = "SELECT a.HvyLgtStrID, a.BarSzKey, a.CtgKey, a.FailedValidation, " +
                             "b.NomDia, LeftEPKey, RightEPKey " +
                             "FROM tasBarMarkedItem AS a WITH (NOLOCK) " +
                             "INNER JOIN tasEnvBarSz AS b WITH (NOLOCK) " +
                             "ON b.BarSzKey = a.BarSzKey " +
                             "WHERE a.VaryKey = " + VaryKey;
            }
            else if ((DefLibraryKey > 0))
            {
                strSQL = "SELECT a.HvyLgtStrID, a.BarSzKey, a.CtgKey, a.FailedValidation, " +
                             "b.NomDia, LeftEPKey, RightEPKey " +
                             "FROM tasBarMarkedItem AS a WITH (NOLOCK) " +
                             "INNER JOIN tasEnvBarSz AS b WITH (NOLOCK) " +
                             "ON b.BarSzKey = a.BarSzKey " +
                             "WHERE a.DefLibraryKey = " + DefLibraryKey + " " +
                             "AND a.BarMark = @BarMark";
            }
            else
            {
                strSQL = "SELECT a.HvyLgtStrID, a.BarSzKey, a.CtgKey, a.FailedValidation, " +
                             "b.NomDia, LeftEPKey, RightEPKey " +
                             "FROM tasBarMarkedItem AS a WITH (NOLOCK) " +
                             "INNER JOIN tasEnvBarSz AS b WITH (NOLOCK) " +
                             "ON b.BarSzKey = a.BarSzKey " +
                             "WHERE a.RelKey = " + RelKey + " " +
                             "AND a.BarMark = @BarMark";
            }

            SQLComm = new SqlCommand(strSQL, SQLConn);
            SQLComm.CommandType = CommandType.Text;
            // A null BarMark is sent as an empty string.
            SQLComm.Parameters.AddWithValue("@BarMark", (object)BarMark ?? string.Empty);

            SQLRdr = SQLComm.ExecuteReader();
            // Only the first row is read. Null columns become "" for the strength code, 0 for the
            // diameter and -1 for the keys and the validation flag. If no row comes back, BarSzKey
            // and CtgKey stay -1 and the shape-level fields keep their earlier values.
            if (SQLRdr.Read())
            {
                HvyOrLgt = Conversions.ToString(Interaction.IIf(Information.IsDBNull(SQLRdr["HvyLgtStrID"]), "", SQLRdr["HvyLgtStrID"]));
                BarSzKey = Conversions.ToInteger(Interaction.IIf(Information.IsDBNull(SQLRdr["BarSzKey"]), -1, SQLRdr["BarSzKey"]));
                CtgKey = Conversions.ToInteger(Interaction.IIf(Information.IsDBNull(SQLRdr["CtgKey"]), -1, SQLRdr["CtgKey"]));
                BarDiam = Conversions.ToDouble(Interaction.IIf(Information.IsDBNull(SQLRdr["NomDia"]), 0, SQLRdr["NomDia"]));
                LeftEndPrepKey = Conversions.ToInteger(Interaction.IIf(Information.IsDBNull(SQLRdr["LeftEPKey"]), -1, SQLRdr["LeftEPKey"]));
                RightEndPrepKey = Conversions.ToInteger(Interaction.IIf(Information.IsDBNull(SQLRdr["RightEPKey"]), -1, SQLRdr["RightEPKey"]));
                m_FailedValidation = Conversions.ToInteger(Interaction.IIf(Information.IsDBNull(SQLRdr["FailedValidation"]), -1, SQLRdr["FailedValidation"]));
            }
            SQLRdr.Close();
            SQLComm.Dispose();

            // The outer join still returns the library or bar row when no pin-size row matches the
            // location, bar size and category, and the null pin columns then give PinSz 0. With
            // BarSzKey or CtgKey at -1, no pin row can match.
            if (DefLibraryKey > 0)
            {
                strSQL = "SELECT b.PinSzPrdHvy, b.PinSzPrdLgt " +
                   "FROM tasBarDefLib AS a WITH (NOLOCK) " +
                   "LEFT OUTER JOIN tasEnvPinSzPrd AS b WITH (NOLOCK) " +
                   "ON b.LocID = a.FabLocID " +
                   "AND b.BarSzKey = " + BarSzKey + " " +
                   "AND b.CtgKey = " + CtgKey + " " +
                   "WHERE a.DefLibraryKey = " + DefLibraryKey;
            }
            else
            {
                strSQL = "SELECT b.PinSzPrdHvy, b.PinSzPrdLgt " +
                   "FROM tasBar AS a WITH (NOLOCK) " +
                   "LEFT OUTER JOIN tasEnvPinSzPrd AS b WITH (NOLOCK) " +
                   "ON b.LocID = a.FabLocID " +
                   "AND b.BarSzKey = " + BarSzKey + " " +
                   "AND b.CtgKey = " + CtgKey + " " +
                   "WHERE a.RelKey = " + RelKey;
            }

            SQLComm = new SqlCommand(strSQL, SQLConn);
            SQLComm.CommandType = CommandType.Text;

            SQLRdr = SQLComm.ExecuteReader();
            if (SQLRdr.Read())
            {
                // Only the code "H" picks the heavy pin size; any other value, including an empty
                // one, picks the light size.
                if ((string)(HvyOrLgt) == "H")
                {
                    PinSz = Conversions.ToInteger(Interaction.IIf(Information.IsDBNull(SQLRdr["PinSzPrdHvy"]), 0, SQLRdr["PinSzPrdHvy"]));
                }
                else
                {
                    PinSz = Conversions.ToInteger(Interaction.IIf(Information.IsDBNull(SQLRdr["PinSzPrdLgt"]), 0, SQLRdr["PinSzPrdLgt"]));
                }
            }
            SQLRdr.Close();
            SQLComm.Dispose();

            // Dimension rows are read in SeqNo order. The library and RelKey queries drop rows
            // whose DimLgth is null or zero, while the variation query keeps them.
            if ((VaryKey > 0) & (VaryItemNo > 0))
            {
                strSQL = "SELECT DimName, DimLgth, CritDim, KeyIn FROM tasBarBendDimVary " +
                            "WHERE VaryKey = " + VaryKey + " AND VaryItemNo = " + VaryItemNo +
                            " ORDER BY SeqNo";
            }
            else if ((DefLibraryKey > 0))
            {
                strSQL = "SELECT DimName, DimLgth, CritDim, KeyIn FROM tasBarBendDim " +
                            "WHERE DefLibraryKey = " + DefLibraryKey + " AND BarMark = @BarMark" +
                            " AND ISNULL(DimLgth, 0) <> 0 ORDER BY SeqNo";
            }
            else
            {
                strSQL = "SELECT DimName, DimLgth, CritDim, KeyIn FROM tasBarBendDim " +
                            "WHERE RelKey = " + RelKey + " AND BarMark = @BarMark" +
                            " AND ISNULL(DimLgth, 0) <> 0 ORDER BY SeqNo";
            }

            SQLComm = new SqlCommand(strSQL, SQLConn);
            SQLComm.CommandType = CommandType.Text;
            SQLComm.Parameters.AddWithValue("@BarMark", (object)BarMark ?? string.Empty);
            SQLRdr = SQLComm.ExecuteReader();

            while (SQLRdr.Read())
            {
                DimName = Conversions.ToString(Interaction.IIf(Information.IsDBNull(SQLRdr["DimName"]), "", SQLRdr["DimName"]));

                if ((string)(DimName) != string.Empty)
                {
                    // The LegName check makes sure that only the component whose leg name equals
                    // DimName is written to. Rows with an empty DimName are skipped before the
                    // lookup.
                    x = this.Components[this.Components.IndexOf(DimName)];
                    if (x != null && (string)(x.LegName) == (string)(DimName))
                    {
                        x.Length = Conversions.ToInteger(Interaction.IIf(Information.IsDBNull(SQLRdr["DimLgth"]), 0, SQLRdr["DimLgth"]));
                        x.KeyIn = Conversions.ToString(Interaction.IIf(Information.IsDBNull(SQLRdr["KeyIn"]), "", SQLRdr["KeyIn"]));
                        CritDim = Conversions.ToInteger(Interaction.IIf(
                            Information.IsDBNull(SQLRdr["CritDim"]), 0, SQLRdr["CritDim"]));
                        // Any nonzero CritDim marks the leg as critical. The pin size and bar
                        // diameter from the earlier queries are copied onto every matched leg.
                        x.IsCritical = CritDim == 0 ? false : true;
                        x.PinSz = PinSz;
                        x.BarDiam = BarDiam;
                    }
                }
            }
            SQLRdr.Close();
            SQLComm.Dispose();

            SQLConn.Close();
            SQLConn.Dispose();

            // Font name and size are cleared here too, so they are looked up again after the
            // dimensions change.
            m_FontName = string.Empty;
            m_FontSize = 0;
        }

        /// <summary>
        /// Before any view other than 3-D is chosen, the current Camera is saved into LastPoint if
        /// LastPoint is still at the origin. This means only the first switch records the
        /// pre-switch position, until 3-D clears it again. View names are compared in upper case,
        /// and an unknown name leaves Camera unchanged.
        /// </summary>
        public void SetCamera(string loc)
        {
            if (LastPoint.X == 0 & LastPoint.Y == 0 & LastPoint.Z == 0 & Strings.UCase(loc) != "3-D")
            {
                LastPoint.Copy(Camera);
            }
            string capLoc = Strings.UCase(loc);
            if ((capLoc == "TOP"))
            {
                Camera.X = 1;
                Camera.Y = 0;
                Camera.Z = 259;
            }
            else if ((capLoc == "FRONT"))
            {
                Camera.X = 259;
                Camera.Y = 1;
                Camera.Z = 0;
            }
            else if ((capLoc == "SIDE"))
            {
                Camera.X = 0;
                Camera.Y = 259;
                Camera.Z = 1;
            }
            else if ((capLoc == "ISO"))
            {
                Camera.X = 150;
                Camera.Y = 150;
                Camera.Z = 150;
            }
            else if ((capLoc == "3-D"))
            {
                Camera.X = 150;
                Camera.Y = 150;
                Camera.Z = 150;
                LastPoint.Clear();
            }
            else if ((capLoc == "HOME"))
            {
                Camera.Copy(HomePoint);
            }
        }

        public void MoveCamera(string dir)
        {
            // Alpha is the camera's bearing around the vertical axis, D its horizontal distance
            // from the origin, r its full distance, and Beta its elevation worked out from D and
            // Z.
            double Alpha = ShapeGraphics.Atan(Camera.X, Camera.Y);
            double Beta = 0;
            double D = Math.Sqrt(Math.Pow(Camera.X, 2) + Math.Pow(Camera.Y, 2));
            double r = Math.Sqrt(Math.Pow(Camera.X, 2) + Math.Pow(Camera.Y, 2) + Math.Pow(Camera.Z, 2));

            Beta = ShapeGraphics.Atan(Convert.SymArith(D, 1), Camera.Z);

            string capDir = Strings.UCase(dir);
            // Each step is PI/16, or 11.25 degrees. UP is refused once Beta exceeds 5*PI/16, which
            // is 56.25 degrees, so the highest it can reach is 6*PI/16, or 67.5 degrees. DOWN
            // mirrors this below the horizontal.
            if ((capDir == "UP"))
            {
                if (Beta > 5 * System.Math.PI / 16)
                    return;

                Beta += System.Math.PI / 16;
            }
            else if ((capDir == "DOWN"))
            {
                if (Beta < -5 * System.Math.PI / 16)
                    return;
                Beta -= System.Math.PI / 16;
            }
            else if ((capDir == "LEFT"))
            {
                // LEFT and RIGHT only change Alpha, so the camera turns around the vertical axis
                // at the same height and horizontal distance. Starting from (150, 150, 150), with
                // D about 212.1 and Alpha 45 degrees, one RIGHT step moves the bearing to 56.25
                // degrees.
                Alpha -= System.Math.PI / 16;
            }
            else if ((capDir == "RIGHT"))
            {
                Alpha += System.Math.PI / 16;
            }

            // X and Y are recomputed from the unchanged D and the new Alpha, and Z from the full
            // distance r and the new Beta. An unrecognised direction just recomputes the point
            // from the unchanged angles.
            Camera.X = Convert.SymArith(D * Math.Cos(Alpha), 1);
            Camera.Y = Convert.SymArith(D * Math.Sin(Alpha), 1);
            Camera.Z = Convert.SymArith(r * Math.Sin(Beta), 1);
        }

        /// <summary>
        /// The saved point is what the HOME view and every later GetShapeInfo call copy back into
        /// Camera.
        /// </summary>
        public void SetHomePoint()
        {
            HomePoint.Copy(Camera);
        }
    }
}
