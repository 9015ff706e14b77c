/*
 * Holds every catalog collection the server hands to a client: unit systems, shapes, conventions,
 * materials, sections, metal decks, joists, antennas and pipe supports. On the first call,
 * Initialize builds them and gives the type collections the same template, material type and table
 * property type instances, so they share one set of data. Every later call only clears them,
 * keeping the same objects. Clear needs a prior Initialize, since the fields are null until then.
 */
namespace Bentley.Structural.PropertyCatalog.ServerData
{
    /// <summary>
    /// This object returns the complete contract object to the client.
    /// </summary>
    public class SpcServerContractInfo
    {
        public SCSLocalConventionCollection LocalConventions;
        /// <summary>
        /// Every type collection built in Initialize receives this same instance.
        /// </summary>
        public SCSTablePropertyTypeCollection TablePropertyTypes;

        public SCSMaterialTemplateCollection MaterialTemplates;
        public SCSMaterialTypeCollection MaterialTypes;

        public SCSShapeCollection Shapes;
        public SCSSectionTemplateCollection SectionTemplates;
        public SCSSectionTypeCollection SectionTypes;
        public SCSUnitSystemCollection UnitSystems;

        // Metal Deck
        // Metal Deck master template contains collection of metaldeck templates
        public CMSSMetalDeckMasterTemplateCollection MetalDeckMasterCollection;

        public CMSSMetalDeckTemplateCollection MetalDeckTemplates;

        public CMSSMetalDeckTypeCollection MetalDeckTypes;

        // Joist	
        // Joist master template contains collection of joist templates
        public CMSSJoistMasterTemplateCollection JoistMasterCollection;

        public CMSSJoistTemplateCollection JoistTemplates;

        public CMSSJoistTypeCollection JoistTypes;

        // Antenna
        public CMSSAntennaTemplateCollection AntennaTemplates;
        public CMSSAntennaTypeCollection AntennaTypes;

        // Pipe Support
        // Pipe support master template contains collection of pipe support templates
        public CMSSPipeSupportMasterCollection PipeSupportMasters;

        public CMSSPipeSupportTemplateCollection PipeSupportTemplates;

        public CMSSPipeSupportTypeCollection PipeSupportTypes;

        /// <summary>
        /// Set once Initialize has created the collections, and it decides whether Initialize
        /// creates or clears them on later calls.
        /// </summary>
        public bool bInitialized;

        /// <summary>
        /// Initialize method of the contract info
        /// </summary>
        internal void Initialize()
        {
            if (!this.bInitialized)
            {
                this.UnitSystems = new SCSUnitSystemCollection();

                this.Shapes = new SCSShapeCollection();

                this.LocalConventions = new SCSLocalConventionCollection();
                this.TablePropertyTypes = new SCSTablePropertyTypeCollection();

                this.MaterialTemplates = new SCSMaterialTemplateCollection();
                // MaterialTypes must be created after MaterialTemplates and TablePropertyTypes. It
                // must also come before the section, metal deck, joist and pipe support type
                // collections, which take it as an argument.
                this.MaterialTypes = new SCSMaterialTypeCollection(this.MaterialTemplates, this.TablePropertyTypes);

                this.SectionTemplates = new SCSSectionTemplateCollection();
                this.SectionTypes = new SCSSectionTypeCollection(
                            this.SectionTemplates, this.MaterialTypes, this.TablePropertyTypes, null, null);

                this.MetalDeckMasterCollection = new CMSSMetalDeckMasterTemplateCollection();
                this.MetalDeckTemplates = new CMSSMetalDeckTemplateCollection();
                this.MetalDeckTypes = new CMSSMetalDeckTypeCollection(
                            this.MetalDeckTemplates, this.MaterialTypes, this.TablePropertyTypes, null, null);

                this.JoistMasterCollection = new CMSSJoistMasterTemplateCollection();
                this.JoistTemplates = new CMSSJoistTemplateCollection();
                // JoistTypes is bound to JoistTemplates, while JoistMasterCollection stays
                // separate.
                this.JoistTypes = new CMSSJoistTypeCollection(
                            this.JoistTemplates, this.MaterialTypes, this.TablePropertyTypes, null, null);

                this.AntennaTemplates = new CMSSAntennaTemplateCollection();
                // Antenna types take only their templates and the table property types, with no
                // material types.
                this.AntennaTypes = new CMSSAntennaTypeCollection(
                            this.AntennaTemplates, this.TablePropertyTypes);

                this.PipeSupportMasters = new CMSSPipeSupportMasterCollection();
                this.PipeSupportTemplates = new CMSSPipeSupportTemplateCollection();
                this.PipeSupportTypes = new CMSSPipeSupportTypeCollection(
                            this.PipeSupportTemplates, this.MaterialTypes, this.TablePropertyTypes, null, null);

                this.bInitialized = true;
            }
            else
            {
                // Clear the data
                this.Clear();
            }
        }
        /// <summary>
        /// Clears and resets the contract info.
        /// </summary>
        internal void Clear()
        {
            // Clear the data
            this.UnitSystems.Clear();
            // Clearing happens in place, so the links set up between collections in Initialize
            // stay intact for the next load.
            this.LocalConventions.Clear();
            this.TablePropertyTypes.Clear();
            this.MaterialTemplates.Clear();
            this.MaterialTypes.Clear();
            this.Shapes.Clear();
            this.SectionTemplates.Clear();
            this.SectionTypes.Clear();
            this.MetalDeckMasterCollection.Clear();
            this.MetalDeckTemplates.Clear();
            this.MetalDeckTypes.Clear();
            this.JoistMasterCollection.Clear();
            this.JoistTemplates.Clear();
            this.JoistTypes.Clear();
            this.AntennaTemplates.Clear();
            this.AntennaTypes.Clear();
            this.PipeSupportMasters.Clear();
            this.PipeSupportTemplates.Clear();
            this.PipeSupportTypes.Clear();
        }
    }
}
