/*
 * Antenna created from a CMSAntennaType or directly from a CMSAntennaTemplate, taking its geometry
 * unit from the template. Both factory methods fill a new instance inside StartInput/EndInput.
 * They copy every template property with no local convention and no unit system, detach each from
 * the database link, and null the values of derived doubles. They then write the requested ID into
 * the Name property. Calculation follows the base class's dirty-flag scheme, but geometry
 * generation here does nothing and returns false.
 */
using Bentley.Structural.PropertyCatalog.Calc;
using Bentley.Structural.PropertyCatalog.Client.Antenna;

namespace Bentley.Structural.PropertyCatalog.Client
{        
    namespace Antenna
    {
        public class CMSParametricAntenna : CMSAntenna
        {
            #region Variables

            /// <summary>
            /// Stays null when the antenna is built from a template alone.
            /// </summary>
            private CMSAntennaType _type;
            /// <summary>
            /// Stays null when built from a null type; otherwise taken from the type or given
            /// directly.
            /// </summary>
            private CMSAntennaTemplate _template;
            /// <summary>
            /// Read and written through Persistent; the factory methods set it to false.
            /// </summary>
            bool _bPersistent = true; //when true, this object gets updated with unit changes
             
            #endregion Variables

            #region Constructors

            internal void SetPersistent()
            {//Only used internally, the catMngr needs to mofiy this in order to keep the unit integrity
                // Sets the same flag that the factory methods clear through Persistent.
                _bPersistent = true;
            }

            internal CMSParametricAntenna(SpcCatalogManager catalogManager, string strName, CMSAntennaType sType)
                : base(catalogManager, strName)
            {
                _type = sType;

                // With a null type no template is taken and the geometry unit keeps the base
                // constructor's value.
                if (_type != null)
                {
                    _template = _type.Template;
                    // In fixed-unit mode the base setter ignores this value and keeps the client's
                    // unit.
                    this.GeometryUnit = _template.GeometryUnit;
                }
            }

            internal CMSParametricAntenna(SpcCatalogManager catalogManager, string strName, CMSAntennaTemplate sTemplate)
                : base(catalogManager, strName)
            {
                _type = null;
                _template = sTemplate;
                this.GeometryUnit = _template.GeometryUnit;
            }

            #endregion Constructors

            #region Public/Internal

            /// <summary>
            /// Retrieves or sets a flag to control automatic udpating of individual profiles (as part of complex models) when there is change to model used to create this profile.
            /// The Default Value is true
            /// </summary>
            public bool Persistent { get { return _bPersistent; } set { _bPersistent = value; } }
            public CMSAntennaTemplate Template { get { return _template; } }

            //Is this profile using segment model generation?
            private bool IsSegmentModel()
            {
                bool retVal = false;
                return retVal;
            }

            #endregion Public/Internal

            #region Create Static Methods

            /// <summary>
            /// Same result as CreateParametricAntenna with the same arguments.
            /// </summary>
            public static CMSParametricAntenna CreateParametricGirder(SpcCatalogManager catalogManager, string strID, CMSAntennaType type)
            {
                return CreateParametricAntenna(catalogManager, strID, type);
            }

            public static CMSParametricAntenna CreateParametricAntenna(SpcCatalogManager catalogManager, string strID, CMSAntennaType type)
            {
                CMSParametricAntenna p = new CMSParametricAntenna(catalogManager, strID, type);

                // Input mode keeps property reads during setup from triggering geometry
                // generation.
                p.StartInput();
                p.Persistent = false;
                SpcProperty pN;
                foreach (SpcProperty pR in type.Template.Properties.Values)
                {
                    // Passing no unit system makes each new property's input unit its native unit,
                    // or the client unit in fixed-unit mode.
                    pN = p.AddProperty(null, pR, null);
                    pN.DBLinked = false; //catalgo bridge independent
                    // Derived doubles start empty so no template value is shown as a computed
                    // result.
                    if (pN.PropertyType == SpcPropertyType.SCDouble && !pN.IsInput)
                        pN.DNativeData = null;
                }

                // The indexer looks up "Name" in the dictionary just filled from the template.
                p["Name"].SNativeData = strID;
                p["Name"].SetAttribute(SpcProperty.InputAttribute, "");

                p.EndInput();
                return p;
            }

            /// <summary>
            /// Same result as CreateParametricAntenna with the same template.
            /// </summary>
            public static CMSParametricAntenna CreateParametricGirder(SpcCatalogManager catalogManager, string strID, CMSAntennaTemplate template)
            {
                return CreateParametricAntenna(catalogManager, strID, template);
            }

            public static CMSParametricAntenna CreateParametricAntenna(SpcCatalogManager catalogManager, string strID, CMSAntennaTemplate template)
            {
                // Mirrors the type-based factory, but the template is passed in and no type is
                // kept.
                CMSParametricAntenna p = new CMSParametricAntenna(catalogManager, strID, template);

                p.StartInput();
                p.Persistent = false;
                SpcProperty pN;
                foreach (SpcProperty pR in template.Properties.Values)
                {
                    pN = p.AddProperty(null, pR, null);
                    pN.DBLinked = false; //catalgo bridge independent
                    if (pN.PropertyType == SpcPropertyType.SCDouble && !pN.IsInput)
                        pN.DNativeData = null;
                }

                p["Name"].SNativeData = strID;
                p["Name"].SetAttribute(SpcProperty.InputAttribute, "");

                p.EndInput();
                return p;
            }

            #endregion Create Static Methods

            #region CalculateMethods

            internal override bool GenerateGeometryInternal()
            {
                return false;
            }

            internal override bool CalculateAntennaPropertiesInternal()
            {
                // Nothing to do when properties are clean, and no calculation happens during
                // input.
                if (!_bAntennaPropertyIsDirty || IsInInputMode())
                    return true;

                this.GenerateGeometryInternal();
                // Returns false while geometry is still dirty after the generation attempt.
                if (_bGeometryIsDirty)
                    return false;
                
                // The lock is saved and restored rather than reset to false, so a lock held by the
                // caller survives.
                bool save = LockOnChangeNotifications;
                this.LockOnChangeNotifications = true;
 
                this.LockOnChangeNotifications = save;
                return true;
            }

            #endregion Calculate Methods
        }
    }
}
