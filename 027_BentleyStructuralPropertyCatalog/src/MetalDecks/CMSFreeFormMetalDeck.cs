using System;
using System.Collections.Generic;
using System.Linq;

namespace Bentley.Structural.PropertyCatalog.Client.MetalDecks
{
    /// <summary>
    /// Freeform metal deck class that'll be used to generate shapes for both user-defined polygons as well as regular shapes.
    /// </summary>
    public class CMSFreeFormMetalDeck : CMSMetalDeck
    {
        /// <summary>
        /// The unit convention under "STRUCT_METAL_DECK" supplies the property set when no template
        /// exists.
        /// </summary>
        private SpcLocalConventionDef _defaultConvetion = null;

        // boundary constraint for construction points, which holds all constraints for each construction point
        private List<SpcConstructionPoint > _ConstructionBoundary = new List<SpcConstructionPoint>();

        /// <summary>
        /// A flag to indicate whether to use internal calculator to compute nominal area
        /// </summary>
        bool _bUseCustomCalculator = false;

        public CMSFreeFormMetalDeck(SpcCatalogManager catalogManager, string strName, SpcLocalConvention convention)
            : base(catalogManager, strName)
        {
             // In fixed unit mode, the caller's convention is ignored in favour of the catalog's
             // active one.
             if (convention == null || catalogManager.ClientInfo.IsFixedUnitMode())
                _defaultConvetion = catalogManager.ActiveConvention["STRUCT_METAL_DECK"];
             else
                _defaultConvetion = convention["STRUCT_METAL_DECK"];
             
            CreateProperties();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="catalogManager">Catalog object reference.</param>
        /// <param name="strName">Name of the user-defined shape.</param>
        public CMSFreeFormMetalDeck(SpcCatalogManager catalogManager, string strName) : base(catalogManager, strName)
        {
            _defaultConvetion = catalogManager.ActiveConvention["STRUCT_METAL_DECK"];
            CreateProperties();
        }

        /// <summary>
        /// True to use internal calculator to compute nominal area; otherwise user's property input
        /// </summary>
        public bool UseCustomCalculator
        {
            get
            {
                return _bUseCustomCalculator;
            }
            set
            {
                _bUseCustomCalculator = value;
            }
        }        


        /// <summary>
        /// This function initializes the properties.
        /// Returns auto or promotion properties. 
        /// </summary>
        /// <returns>False if some error has occurred.</returns>
        private bool CreateProperties()
        {
            if (_defaultConvetion == null)
                return false; //Metal deck convention does not exist!

            // A fresh deck gets its properties copied; an existing set only has its non-input
            // values cleared.
            if (_properties == null || _properties.Count == 0)
            {
                if (_properties == null)
                    _properties = new SpcPropertyDictionary(_catalogManager);

                //Check if the available definitions are obligatories.
                CMSMetalDeckTemplate Template;

                // The "SOLID-FREE-FORM" template takes precedence over the convention's property
                // list.
                if (!_catalogManager.MetalDeckTemplates.TryGetValue("SOLID-FREE-FORM", out Template))
                    Template = null;

                if (Template != null)
                {
                    foreach (SpcProperty Property in Template.Properties.Values)
                    {
                        SpcProperty NewProperty = base.AddProperty(null, Property, CatalogManager.ClientInfo.UnitSystem);
                        // Copied values are cleared so that everything other than the designation
                        // starts empty.
                        NewProperty.DNativeData = null;

                        // Designation becomes an input holding the deck name.
                        if (Property.ID.Equals("Designation", StringComparison.InvariantCulture))
                        {
                            NewProperty.IsInput = true;
                            NewProperty.SValue = _name;
                        }
                    }
                }
                else
                {
                    foreach (SpcProperty Property in _defaultConvetion.Properties.Values)
                    {
                        SpcProperty NewProperty = base.AddProperty(null, Property, CatalogManager.ClientInfo.UnitSystem);
                        NewProperty.DNativeData = null;

                        if (Property.ID.Equals("Designation", StringComparison.InvariantCulture))
                        {
                            NewProperty.IsInput = true;
                            NewProperty.SValue = _name;
                        }
                    }
                }
            }
            else
            {
                foreach (SpcProperty Property in _properties.Values)
                {
                    // Input values are kept; calculated doubles and strings are reset so that they
                    // are recomputed.
                    if (!Property.IsInput)
                    {
                        if (Property.PropertyType == SpcPropertyType.SCDouble)
                            Property.DNativeData = null;
                        else if (Property.PropertyType == SpcPropertyType.SCString)
                            Property.SValue = string.Empty;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// This function is called before any function which depends on the calculated property of A, X, Y, etc.
        /// </summary>
        /// <param name="strID">property id</param>
        internal override void BeforeGetInsertionPoints(string strID)
        {
            // Recalculation runs only for an empty ID; named properties go through the geometry
            // path.
            if (string.IsNullOrEmpty(strID) && _bMetalDeckPropertyIsDirty)
                CalculateMetalDeckPropertiesInternal();
        }

        /// <summary>
        /// This function verifies whether the geometry is enough to process what
        /// is asked.
        /// </summary>
        /// <param name="ID">ID of the property.</param>
        /// <returns>True or false if the geometry is enough.</returns>
        internal override bool IsGeometryGenerationEnough(string ID)
        {
            //If it does need the geometry for the following properties.
            if (!ID.Equals("A", StringComparison.InvariantCulture) &&
                    !ID.Equals("X", StringComparison.InvariantCulture) &&
                        !ID.Equals("Y", StringComparison.InvariantCulture) &&
                           !ID.Equals("AXPLUS", StringComparison.InvariantCulture) &&
                                !ID.Equals("AXMINUS", StringComparison.InvariantCulture) &&
                                    !ID.Equals("AYPLUS", StringComparison.InvariantCulture) &&
                                        !ID.Equals("AYMINUS", StringComparison.InvariantCulture) &&
                                            !ID.Equals("PINT", StringComparison.InvariantCulture) &&
                                                !ID.Equals("PEXT", StringComparison.InvariantCulture))
                return false;

            return true;
        }
        
        /// <summary>
        /// This function doesn't do anything.
        /// </summary>
        /// <returns>Always true.</returns>
        internal override bool CalculateMetalDeckPropertiesInternal()
        {
            return true;
        }

        /// <summary>
        /// This function generates the geometric models of this member.
        /// </summary>
        /// <returns>False if error.</returns>
        internal override bool GenerateGeometryInternal()
        {
            // The model is created on demand even in input mode, so later callers can rely on it
            // being non-null.
            if (_modelProfileDetailing == null)
                _modelProfileDetailing = new CMSMetalDeckModel(GeometryUnit, this);

            //Input is Manual. Exit from there.
            if (!_bGeometryIsDirty || this.IsInInputMode())            
                return true; //Exit.

            //Generates the model first.
            if (_modelProfileDetailing.InitGeometry())
            {
                //Update A from the profile model.
                _properties["A"].DNativeData = new double?(CatalogManager.ClientInfo.UnitSystem.UnitConvert(_modelProfileDetailing.Area, _modelProfileDetailing.AreaUnit, _properties["A"].NativeUnit));

                //Reset the flag.
                _bGeometryIsDirty = false;

                GeometryPropertyUpdated();

                return true;
            }

            return false;
        }
    }
}
