/*
 * Wraps one IFC representation of a product and turns its items into importer objects on demand.
 * The constructor only reads the identifier and the type. The first GetItems call applies the
 * representation context, which can move the placement to the context's world coordinate system
 * and set the precision. It then creates and imports one item for each supported IFC item. Later
 * calls return the same list.
 */
#region using ...
using Bentley.ECObjects.Instance;
using Bentley.Geometry;
using Bentley.Structural.Ism.SynchronizerSupport;
using System;
using System.Collections.Generic;
using System.Text;
#endregion

namespace Bentley.Structural.Ism.IfcIO
{
    /// <summary>
    /// IfcRepresentation to represent a geometrical entity (which is part of IfcProduct)
    /// </summary>
    /// <remarks>See IFC documentation, section 4</remarks>
    class ImpRepresentation
    {
        public const string ID_BODY = "Body";
        public const string ID_AXIS = "Axis";
        ImportSession Session;
        public string ID;
        public string Type;
        ImpPlacement Placement;
        double Precision;
        /// <summary>
        /// Fallback tolerance, also used when the context gives a precision below TightRelTol.
        /// </summary>
        readonly double DefaultPrecision = Bentley.Geometry.Geometry.LooseRelTol;
        public IECInstance Repr;
        public IECInstance Product;
        bool HasBeenRead;
        List<ImpRepresentationItem> Items = new List<ImpRepresentationItem>();

        public ImpRepresentation(ImportSession session, IECInstance repr, IECInstance product, ImpPlacement placement)
        {
            Precision = DefaultPrecision;
            Session = session;
            Repr = repr;
            Product = product;
            Placement = placement;
            ID = IfcSchema.GetString(Repr["RepresentationIdentifier"]);
            Type = IfcSchema.GetString(Repr["RepresentationType"]);
        }

        public IEnumerable<ImpRepresentationItem> GetItems()
        {
            // The flag is set before reading, so items are read at most once, even if reading
            // throws partway through.
            if (!HasBeenRead)
            {
                HasBeenRead = true;
                ReadItems();
            }
            return Items;
        }
        void ReadItems()
        {
            // The context has to be applied first, because each item is built with the current
            // Placement and Precision.
            ImportContext();

            IEnumerable<IECInstance> lstRepItem = Session.IfcModel.RefMembers.GetArray(Repr, "IfcRepresentation_Items");

            ImpRepresentationItem item;
            foreach (IECInstance i in lstRepItem)
            {
                item = CreateRepresentationItem(i);
                if (item != null)
                {
                    item.Import();
                    Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Items are matched by class in this order, and isa accepts subclasses. Bounding boxes are
        /// skipped silently. Any other class is logged against the product, or against the
        /// representation if there is no product, and skipped.
        /// </summary>
        ImpRepresentationItem CreateRepresentationItem(IECInstance item)
        {
            if (IfcSchema.isa(item, "IfcSweptAreaSolid"))
            {
                return new ImpSweptAreaSolid(Session, this, item, Placement, Precision);
            }
            if (IfcSchema.isa(item, "IfcBooleanResult"))
            {
                return new ImpBooleanResult(Session, this, item, Placement, Precision);
            }
            if (IfcSchema.isa(item, "IfcCurve"))
            {
                return new ImpCurve(Session, this, item, Placement, Precision);
            }
            if (IfcSchema.isa(item, "IfcBoundingBox"))
            {
                return null;
            }
            if (IfcSchema.isa(item, "IfcMappedItem"))
            {
                return new ImpMappedItem(Session, this, item, Placement, Precision);
            }
            if (IfcSchema.isa(item, "IfcSweptDiskSolid"))
            {
                return new ImpSweptDiskSolid(Session, this, item, Placement, Precision);
            }
            Session.AddLogMessage(Product != null ? Product : Repr, Resources.Log_UnkRepr, item.ClassDefinition.Name);
            return null;
        }


        void ImportContext()
        {
            IECInstance dc = Session.IfcModel.RefMembers.GetSingle(Repr, "IfcRepresentation_ContextOfItems");
            if (dc == null)
            {
                return;
            }
            bool isctx = IfcSchema.isa(dc, "IfcGeometricRepresentationContext");
            if (!isctx)
            {
                return;
            }
            IECInstance wcs = Session.IfcModel.RefMembers.GetSingle(dc, "IfcGeometricRepresentationContext_WorldCoordinateSystem");
            if (wcs != null)
            {
                // A new placement is built from the inherited one and moved to the world
                // coordinate system. The move is therefore not made on the placement object passed
                // in, which the product shares with its other representations.
                ImpPlacement plac = new ImpPlacement(Session);
                plac.Set(Placement);
                plac.MoveToAxis2Placement(wcs, false);
                Placement = plac;
            }
            // A missing precision keeps the current value. A value below TightRelTol, such as
            // zero, is replaced by DefaultPrecision.
            double? p = IfcSchema.GetUndimDouble(dc["Precision"], Precision);
            Precision = p.Value;
            if (Precision < Bentley.Geometry.Geometry.TightRelTol)
            {
                Precision = DefaultPrecision;
            }

        }
    }
}
