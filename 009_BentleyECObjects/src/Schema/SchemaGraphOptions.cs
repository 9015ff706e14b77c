using Bentley.Exceptions;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// A class that allows specification of options for <see cref="SchemaGraphFactory"/>.
    /// </summary>
    public class SchemaGraphOptions
        {
        object m_schemaContext;
        SchemaGraphCopyOption m_supplementationOptions;
        SupplementalSchemaLocationOption m_supplementalLocation;
        SchemaGraphFactorySupplementalMode m_supplementalSchemaHandling;

        /// <summary>
        /// Gets another instance of SchemaGraphOptions with default values.
        /// </summary>
        /// <returns>Default SchemaGraphOptions</returns>
        public static SchemaGraphOptions Default()
            {
            // Defaults supplement schemas, always place supplementals on primary nodes, and take a
            // modified new copy; a plain constructor leaves all three at their enum defaults
            // instead.
            return new SchemaGraphOptions() 
              { 
                SupplementationOptions = SchemaGraphCopyOption.SupplementSchemas, 
                SupplementalSchemaHandling = SchemaGraphFactorySupplementalMode.AlwaysAddToPrimaryNodes, 
                SupplementalLocation = SupplementalSchemaLocationOption.GetModifiedNew 
              };
            }
            
        /// <summary>
        /// Copies these options.
        /// </summary>
        /// <returns></returns>
        public SchemaGraphOptions Copy()
            {
            // The copy is shallow: SchemaContext is shared with the original object, not
            // duplicated.
            return new SchemaGraphOptions() { SupplementationOptions = this.SupplementationOptions, SupplementalSchemaHandling = this.SupplementalSchemaHandling, SupplementalLocation = this.SupplementalLocation, SchemaContext = this.SchemaContext };
            }
        
        /// <summary>
        /// Gets or sets the supplementation option used when copying the schema graph.
        /// </summary>
        public SchemaGraphCopyOption SupplementationOptions
            {
            get { return m_supplementationOptions; }
            set { m_supplementationOptions = value; }
            }
        
        /// <summary>
        /// Gets or sets the option that determines where supplemented schemas are placed.
        /// </summary>
        public SupplementalSchemaLocationOption SupplementalLocation
            {
            get { return m_supplementalLocation; }
            set { m_supplementalLocation = value; }
            }
            
        /// <summary>
        /// Gets or sets how the factory handles supplemental schemas.
        /// </summary>
        public SchemaGraphFactorySupplementalMode SupplementalSchemaHandling
            {
            get { return m_supplementalSchemaHandling; }
            set { m_supplementalSchemaHandling = value; }
            }
            
        /// <summary>
        /// Gets or sets an object that provides context to the locaters that are being passed in to the factory.
        /// </summary>
        public object SchemaContext
            {
            get { return m_schemaContext; }
            // Handed to the locaters as is; any object, including null, is accepted.
            set { m_schemaContext = value; }
            }
        }
    }
