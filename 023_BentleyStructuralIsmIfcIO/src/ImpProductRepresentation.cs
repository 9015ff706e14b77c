/*
 * Collects the geometric representations of one IFC product. Import first sets the placement from
 * the product. It then walks the product's representations down to the individual representation
 * entities and wraps each one in an ImpRepresentation. Callers then pick representations by
 * identifier, such as the body or the axis.
 */
using Bentley.ECObjects.Instance;
using Bentley.Structural.Ism.SynchronizerSupport;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Bentley.Structural.Ism.IfcIO
{
    /// <summary>
    /// represents IFCProduct, IfcProductDefinitionShape and IfcShapeRepresentation
    /// </summary>
    class ImpProductRepresentation
    {
        ImportSession Session;

        //IFC entity of IfcProduct subclass:
        IECInstance Product;

        /// <summary>
        /// This one placement object is handed to every representation of this product.
        /// </summary>
        ImpPlacement Placement;
        List<ImpRepresentation> Representations = new List<ImpRepresentation>();

        public ImpProductRepresentation(ImportSession session, IECInstance ifcEntity)
        {
            Session = session;
            Product = ifcEntity;
            Placement = new ImpPlacement(Session);
        }

        public void Import()
        {
            Placement.SetFromIfcProduct(Product);
            ImportAllRepresentations();
        }

        /// <summary>
        /// Gets all representations (geometries) of the product
        /// </summary>
        void ImportAllRepresentations()
        {
            // A product can have several product representations, each listing several
            // representations. Both levels are flattened into Representations.
            IEnumerable<IECInstance> reprMap = Session.IfcModel.RefMembers.GetArray(Product, "IfcProduct_Representation");
            IEnumerable<IECInstance> lstRepr;
            foreach (IECInstance rm in reprMap)
            {
                lstRepr = Session.IfcModel.RefMembers.GetArray(rm, "IfcProductRepresentation_Representations");
                foreach (IECInstance i in lstRepr)
                {
                    // A failure in one representation is traced and logged against that
                    // representation, and the remaining ones are still imported.
                    try
                    {
                        DoImportRepresentation(i);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.ToString());
                        Session.AddLogMessage(i, Resources.Log_ElementException, ex.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Adds the representation to the internal list of processed representations
        /// </summary>
        /// <param name="repr"></param>
        void DoImportRepresentation(IECInstance repr)
        {
            ImpRepresentation p = new ImpRepresentation(Session, repr, Product, Placement);
            Representations.Add(p);
        }

        /// <summary>
        /// Returns the body representations of this product.
        /// </summary>
        public List<ImpRepresentation> GetBody()
        {
            return GetRepresentations(ImpRepresentation.ID_BODY, true);
        }

        /// <summary>
        /// Returns the subset of all representations that represent an axis.
        /// </summary>
        /// <remarks>Not relevant for most product types.</remarks>
        public List<ImpRepresentation> GetAxis()
        {
            return GetRepresentations(ImpRepresentation.ID_AXIS, false);
        }

        /// <summary>
        /// Returns the representations whose identifier equals id, either exactly or ignoring case.
        /// Only when none match and acceptNullId is set does it fall back to those with no
        /// identifier. With IDs "body" and null, GetBody returns the "body" one. With IDs null and
        /// "Axis", it returns the unnamed one.
        /// </summary>
        public List<ImpRepresentation> GetRepresentations(string id, bool acceptNullId)
        {
            List<ImpRepresentation> list = new List<ImpRepresentation>();
            GetRepresentations(list, id);
            if (list.Count == 0)
            {
                if (acceptNullId)
                {
                    GetRepresentations(list, null);
                }
            }
            return list;

        }

        void GetRepresentations(List<ImpRepresentation> lst, string id)
        {
            foreach (ImpRepresentation r in Representations)
            {
                // The == test also matches when id and r.ID are both null, which is how the
                // fallback picks unnamed representations. The second test never matches a null id.
                if (id == r.ID)
                {
                    lst.Add(r);
                    continue;
                }
                if (r.ID != null  &&  r.ID.Equals(id, StringComparison.OrdinalIgnoreCase))
                {
                    //insensitive compare
                    lst.Add(r);
                    continue;
                }
            }
        }
    }
}
