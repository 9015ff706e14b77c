using System;

namespace Bentley.DgnPlatformNET
{
    /// <summary>
    /// Holds information about a seed file; passed as a parameter to the DgnFile constructor.
    /// </summary>
    public class SeedData
    {
        /// <summary>
        /// All fields are set once in the constructor and are read-only afterwards.
        /// </summary>
        DgnFile m_seedFile;
        ModelId m_seedModel;
        SeedCopyFlags m_flags;
        bool m_headerXAttributes;

        /// <summary>
        /// Initializes a new instance of the SeedData class.
        /// </summary>
        /// <param name="seedFile">The seed DgnFile.</param>
        /// <param name="seedModel">The ID of the seed model.</param>
        /// <param name="flags">Flags indicating what to copy from the seed file, if anything.</param>
        /// <param name="headerXAttributes">True to copy header XAttributes from the seed file, false otherwise.</param>
        public SeedData(DgnFile seedFile, ModelId seedModel, SeedCopyFlags flags, bool headerXAttributes)
        {
            // Arguments are stored as given; nothing here checks the combination of a null
            // seedFile with seedModel.
            m_seedFile = seedFile;
            m_seedModel = seedModel;
            m_flags = flags;
            m_headerXAttributes = headerXAttributes;
        }

        /// <summary>
        /// Gets the DgnFile to use as the seed for the file being created.
        /// If null, and SeedModel is not 0, current MicroStation seed file will be used. if null,
        /// and SeedModel is 0, a new DGN model will be created with default units and properties.
        /// </summary>
        /// <returns>Seed file.</returns>
        public DgnFile SeedFile
        {
            get { return m_seedFile; }
        }

        /// <summary>
        /// Gets the ID of the seed model to use. Normally this will be 0, unless SeedFile is not NULL, in which case it will be the
        /// ID of the model within SeedFile that is to be used as a seed.
        /// </summary>
        public ModelId SeedModel
        {
            get { return m_seedModel; }
        }

        /// <summary>
        /// Gets flags indicating what to copy from the seed file, if anything.
        /// </summary>
        public SeedCopyFlags CopyFlags
        {
            get { return m_flags; }
        }

        /// <summary>
        /// Gets a value indicating whether header XAttributes are copied from the seed file.
        /// </summary>
        public bool HeaderXAttributes
        {
            get { return m_headerXAttributes; }
        }
    }
}
