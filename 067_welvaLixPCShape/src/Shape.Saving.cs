/*
 * Persists a shape: Save copies the name, home, component, coordinate, flag and rule rows that are
 * not yet in m_ShapeDataSet into it, stamps the location bend-class rows with ShpNameKey and
 * writes them, then saves the dataset through ShapeDataAdapter.SaveAll. Delete removes the shape
 * by ShpNameKey through the same adapter type. Both return false without touching the database
 * when ConnectionString is blank or ShpNameKey is -1. Both report exceptions in a message box and
 * return false instead of rethrowing, and Dispose releases the datasets the shape owns.
 */
using System;
using System.Data;
using Microsoft.VisualBasic;
using welvaLix.PC.Shape.DAL;
using welvaLix.PC.Common;
using welvaLix.Framework;
using Framework_Localization_BLL = welvaLix.Framework.Localization.LocalizationBLL;
using welvaLix.PC.Common.BendClass.DAL;
using welvaLix.PC.Common.BendClass;
using welvaLix.PC.Shape.DAL.ShapeDSTableAdapters;
using welvaLix.PC.Shape.Collections;

namespace welvaLix.PC.Shape
{
    public partial class Shape : _Shape, IShapeCreateModify, IDisposable
    {
        /// <summary>
        /// Will save this shape for a new part or modifications to this part
        /// </summary>
        bool IShapeCreateModify.Save(bool bLimitSave = false)
        {
            bool functionReturnValue = false;

            try
            {
                if (ConnectionString.Trim() == "")
                    return functionReturnValue;
                if (ShpNameKey == -1)
                    return functionReturnValue;

                // The timestamp is set before any database work, so it changes even if the save
                // later fails.
                Modified = DateAndTime.Now;

                //'Add the tasShapeName row if it doesn't already exist
                if (m_ShapeNameData.DataSet == null)
                    m_ShapeDataSet.tasShapeName.Merge(m_ShapeNameData);

                //'Add the tasShapeHome row if it doesn't already exist
                if (Home.ShapeHomeDataRow.Table.DataSet == null)
                    Home.ShapeHomeDataRow = m_ShapeDataSet.tasShapeHome.AddtasShapeHomeRow(m_ShapeNameData[0], Home.Point.X, Home.Point.Y, Home.Point.Z);

                //'Update to set ShpNameKeys.
                LocationBendClass LocBCs = new LocationBendClass(ConnectionString);
                // Every location bend-class row gets this shape's key before Update, so the rows
                // written carry ShpNameKey; Update runs as a separate call before SaveAll.
                foreach (BendClassDS.tasShpLocBCRow loc in LocBC.tasShpLocBC)
                    loc.ShpNameKey = ShpNameKey;

                LocBCs.Update(LocBC.tasShpLocBC);
                foreach (ShapeComponent comp in Components)
                {
                    // A row whose table has no DataSet has not been copied into m_ShapeDataSet
                    // yet, so the component row is re-created through the typed Add method and the
                    // object's reference is swapped to it, which sends this component down the
                    // else branch on the next Save.
                    if (comp.ComponentDataRow.Table.DataSet == null)
                    {
                        //'Add the tasShapeComp row if it doesn't already exist
                        ShapeDS.tasShapeCompRow oCmpDataRow = comp.ComponentDataRow;
                        comp.ComponentDataRow = m_ShapeDataSet.tasShapeComp.AddtasShapeCompRow(m_ShapeNameData[0],
                                                                                                oCmpDataRow.ElemType,
                                                                                                oCmpDataRow.Base,
                                                                                                oCmpDataRow.LegName,
                                                                                                oCmpDataRow.DimJustifyHorz, oCmpDataRow.DimJustifyVert, oCmpDataRow.Arrows, oCmpDataRow.WitnessPlane, oCmpDataRow.DwgArcAngle, oCmpDataRow.DwgArcRadius, oCmpDataRow.ArcDirection);
                        oCmpDataRow = null;

                        //'Add the Coord rows
                        foreach (ShapeCoordinate coord in comp.Coords)
                        {
                            ShapeDS.tasShapeCoordRow oCoordDataRow = coord.ShapeCoordRow;
                            // A coordinate is copied only if its LegName is not blank and it is
                            // not one whose CoordType contains LD (in any case) with X, Y and Z
                            // all 9999; a skipped coordinate keeps its detached row. The single &
                            // evaluates both sides, so CoordType is read even when LegName is
                            // blank.
                            if (oCoordDataRow.LegName.Trim() != "" & !(oCoordDataRow.CoordType.ToUpper().Contains("LD") && oCoordDataRow.X == 9999 && oCoordDataRow.Y == 9999 && oCoordDataRow.Z == 9999))
                                coord.ShapeCoordRow = m_ShapeDataSet.tasShapeCoord.AddtasShapeCoordRow(ShpNameKey, oCoordDataRow.LegName, oCoordDataRow.CoordType, oCoordDataRow.X, oCoordDataRow.Y,
                                    oCoordDataRow.Z);
                            oCoordDataRow = null;
                        }
                        //'Add the tasShapeFlags rows
                        foreach (ShapeFlag flg in comp.Flags)
                        {
                            ShapeDS.tasShapeFlagRow oFlgDataRow = flg.FlagDataRow;
                            // Flags of a new component are all copied from their existing row
                            // values, with no attachment check and no filter.
                            flg.FlagDataRow = m_ShapeDataSet.tasShapeFlag.AddtasShapeFlagRow(ShpNameKey, oFlgDataRow.LegName, oFlgDataRow.FlagType, oFlgDataRow.FlagValue);
                            oFlgDataRow = null;
                        }

                    }
                    else
                    {

                        //'Add the Coord rows
                        foreach (ShapeCoordinate coord in comp.Coords)
                        {
                            ShapeDS.tasShapeCoordRow oCoordDataRow = coord.ShapeCoordRow;
                            // For an existing component only coordinates still outside any dataset
                            // are added, using the same filter as for new components.
                            if (coord.ShapeCoordRow.Table.DataSet == null)
                            {
                                if (oCoordDataRow.LegName.Trim() != "" & !(oCoordDataRow.CoordType.ToUpper().Contains("LD") && oCoordDataRow.X == 9999 && oCoordDataRow.Y == 9999 && oCoordDataRow.Z == 9999))
                                    coord.ShapeCoordRow = m_ShapeDataSet.tasShapeCoord.AddtasShapeCoordRow(ShpNameKey, oCoordDataRow.LegName, oCoordDataRow.CoordType, oCoordDataRow.X, oCoordDataRow.Y,
                                    oCoordDataRow.Z);

                            }

                            oCoordDataRow = null;
                        }


                        //'Add the tasShapeFlags rows
                        foreach (ShapeFlag flg in comp.Flags)
                        {
                            // Here the values come from the flag's own properties, and
                            // System.Convert.ToInt16 throws OverflowException when FlagValue is
                            // outside the Int16 range; the outer catch then reports it and Save
                            // returns false.
                            if (flg.FlagDataRow.Table.DataSet == null)
                                flg.FlagDataRow = m_ShapeDataSet.tasShapeFlag.AddtasShapeFlagRow(flg.ShpNameKey, flg.LegName, flg.FlagType, System.Convert.ToInt16(flg.FlagValue));
                        }

                    }
                }

                //'Add the Rule rows
                foreach (ShapeRule oRule in Rules)
                {
                    // Rules are copied only when detached, the same check used for components, and
                    // the new row is keyed by ShpNameKey.
                    if (oRule.ShapeRuleRow.Table.DataSet == null)
                    {
                        //'Add the tasShapeEq row if it doesn't already exist
                        ShapeDS.tasShapeEqRow orRuleDataRow = oRule.ShapeRuleRow;
                        oRule.ShapeRuleRow = m_ShapeDataSet.tasShapeEq.AddtasShapeEqRow(ShpNameKey, orRuleDataRow.LegName, orRuleDataRow.RuleNum, orRuleDataRow.ErrorLevel, orRuleDataRow.Equation);
                        orRuleDataRow = null;
                    }
                }

                ShapeDataAdapter adp = new ShapeDataAdapter(ConnectionString);
                adp.SaveAll(m_ShapeDataSet);

                // True is returned only after SaveAll has completed without throwing.
                functionReturnValue = true;
            }
            catch (Exception ex)
            {
                // Without a localization object the English text is shown; otherwise the message
                // and title are looked up by numeric id. The exception text is appended in both
                // cases, and the modal box blocks until it is dismissed.
                if (m_Local == null)
                    Interaction.MsgBox("There was an error trying to save the shape.  Please contact welvaLix with the following information: \r" + ex.Message, MsgBoxStyle.Critical, "Error saving!");
                else
                    Interaction.MsgBox(m_Local.GetLocalMessage(4579, "", "", "", "", "", "") + "\r" + ex.Message, MsgBoxStyle.Critical, m_Local.GetLocalString(8030, "", "", "", "", "", ""));

                functionReturnValue = false;
            }

            return functionReturnValue;
        }

        /// <summary>
        /// Will delete a shape from the database
        /// </summary>
        /// <returns>Returns if a shape is deleted or not</returns>
        /// <remarks>This function allows a user to delete a shape's information from all the 
        /// tables in the database.  If another shape is using one of the shape's
        /// dimensions then the deletion will not happen</remarks>
        bool IShapeCreateModify.Delete()
        {
            bool functionReturnValue = false;
            // The adapter is created before the try block, so an exception from its constructor is
            // not caught here and reaches the caller.
            ShapeDataAdapter ta = new ShapeDataAdapter(ConnectionString);

            try
            {
                if (ConnectionString.Trim() == "")
                    return functionReturnValue;
                if (ShpNameKey == -1)
                    return functionReturnValue;

                // Deletion is left entirely to the adapter, keyed by ShpNameKey; on failure the
                // message box shows ShpNameID in its title.
                ta.Delete(ShpNameKey);
                functionReturnValue = true;
            }
            catch (Exception exception)
            {
                Interaction.MsgBox(exception.Message, MsgBoxStyle.Critical, "Error Deleting shape " + ShpNameID);
                functionReturnValue = false;
            }

            return functionReturnValue;
        }

        //IDisposable
        protected virtual void Dispose(bool disposing)
        {
            // Only the first call does any work, and it disposes the three datasets only when
            // disposing is true; disposedValue is set in either case, so any later call does
            // nothing.
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    m_ShapeDataSet.Dispose();
                    m_ShapeNameData.Dispose();
                    dsLocBC.Dispose();
                }
            }
            this.disposedValue = true;
        }

        // This code added by Visual Basic to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(ByVal disposing As Boolean) above.
            Dispose(true);
            // Tells the runtime not to run a finalizer for this object, since Dispose(true) has
            // already done the cleanup.
            GC.SuppressFinalize(this);
        }
    }
}
