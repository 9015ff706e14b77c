using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace Bentley.Transformation.Denormalization
    {
    /// <summary>
    /// A denormalization is a recipe 'chunk' to perform transformations against a source database. The source 
    /// may be anything that is readable as a table. Typically sources are ECSQL queries against the source 
    /// iModel. The target is a attribute of Rows in a table that represents the result of the transformation
    /// which can be anything that can be constructed as a table. Typically this is CSV
    /// </summary>
    public class Transformation
        {
        #region File I/O

        /// <summary>
        /// File IO handler
        /// </summary>
        [XmlIgnore]
        private static readonly XmlSerializer m_serializer = new XmlSerializer(typeof(Transformation));

        /// <summary>
        /// Load a Denormalization from the XML file (cache it as well)
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static Transformation Load(string filename)
            {
            // Cached by exact filename string. The same instance is returned each time, so callers
            // must not modify it. Differently spelled paths load separately.
            if (m_transformations.ContainsKey(filename))
                return m_transformations[filename];

            Stream fromStream = null;
            try
                {
                fromStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
                // A root of the wrong type gives null, which is returned but not cached.
                var result = m_serializer.Deserialize(fromStream) as Transformation;
                if (null != result)
                    {
                    // allocate all new lists (instead of step on nulls in the file)
                    result.InitializeConfigurationFromFile();
                    m_transformations.Add(filename, result);
                    }

                return result;
                }
            finally
                {
                if (null != fromStream)
                    fromStream.Close();
                }
            }

        /// <summary>
        /// The XmlSerializer leaves a list null when its element is absent. This replaces the null
        /// list so later code can iterate.
        /// </summary>
        internal void InitializeConfigurationFromFile()
            {
            if (null == Configurations)
                Configurations = new List<Configuration>();
            else
                {
                foreach (var configuration in Configurations)
                    {
                    configuration.InitializeConfigurationFromFile();
                    }
                }
            }

        // remove unused (default) settings from the configurations
        internal void Compress()
            {
            if (null != Configurations)
                {
                foreach (var configuration in Configurations)
                    {
                    configuration.Compress();
                    }
                }
            }

        /// <summary>
        /// Cache of loaded denormalizations. Do not dirty these (the same instance is cached for multiple usages)
        /// </summary>
        [XmlIgnore] private static IDictionary<string, Transformation> m_transformations = new Dictionary<string, Transformation>();
        #endregion

        /// <summary>
        /// Read only: get the Schema as defined by denormalization (i.e. the source of the main queries)
        /// </summary>
        public string SchemaName
            {
            get
                {
                string emptyResult = "";
                // Throws if Configurations is null. The schema comes from the first class in the
                // first configuration's tree. Gives "" when there is no configuration, no tree, or
                // no class.
                if (Configurations.Count > 0 && null != Configurations[0].DenormalizationTree)
                    {
                    var answer = Configurations[0].DenormalizationTree.GetAllClasses();
                    if (answer.Count() > 0)
                        return answer.First().Schema;
                    }
                return emptyResult;
                }
            }

        /// <summary>
        /// The name to reference this denormalization as 
        /// </summary>
        [XmlElement("Name")]
        public string Name;

        /// <summary>
        /// Provide a list of denormalizations that are all mutually intercompatible
        /// </summary>
        [XmlElement("DenormalizationSettings")]
        public List<Configuration> Configurations;

        // constructor(s)
        public Transformation()
            : this("New Transformation", new List<Configuration>())
            {
            }

        // constructor(s)
        public Transformation(Transformation copy)
            : this(copy.Name, new List<Configuration>(copy.Configurations.Count))
            {
            foreach (var def in copy.Configurations)
                {
                Configurations.Add(new Configuration(def));
                }
            }

        // constructor(s)
        public Transformation(string name, List<Configuration> config)
            {
            Name = name;
            Configurations = config;
            }

        /// <summary>
        /// Save the denormalization to a file
        /// </summary>
        /// <param name="filename">Filename to save to</param>
        public void Save(string filename)
            {
            Save(filename, false);
            }

        /// <summary>
        /// Save the denormalization to a file
        /// </summary>
        /// <param name="filename">Filename to save to</param>
        /// <param name="compress">[optional] clean up the file size and remove unused (default) settings</param>
        public void Save(string filename, bool compress)
            {
            Stream toStream = null;

            // Compress changes settings in place, so it works on a deep copy to leave this
            // instance unchanged.
            Transformation instance;
            if (compress)
                {
                instance = new Transformation(this);
                instance.Compress();
                }
            else
                {
                instance = this;
                }

            try
                {
                // FileMode.Create truncates any existing file before writing.
                toStream = new FileStream(filename, FileMode.Create);
                m_serializer.Serialize(toStream, instance);
                }
            finally
                {
                if (null != toStream)
                    toStream.Close();
                }
            }

        /// <summary>
        /// Find a named configuration
        /// </summary>
        /// <param name="name">Name of configuration to find</param>
        /// <returns>The requested configuration or null if not found</returns>
        public Configuration GetConfiguration(string name)
            {
            // Exact name match, first hit wins, null if none.
            foreach (var configuration in Configurations)
                {
                if (configuration.Name == name)
                    return configuration;
                }

            return null;
            }
        }
    }
