using Bentley.Connect.Client.API.V1.Interface;

namespace Bentley.Recommendation.Service
    {
    using System;

    /// <summary>
    /// A project property
    /// </summary>
    public class ProjectProperty
        {
        /// <summary>
        /// Gets or sets whether this property shold be displayed somewhere
        /// </summary>
        public bool Display { get; set; }

        /// <summary>
        /// Gets or sets the key
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Initializes a new instance of the ProjectProperty class
        /// </summary>
        public ProjectProperty()
            {
            }

        /// <summary>
        /// Initializes a new instance of the ProjectProperty class
        /// </summary>
        /// <param name="iProjectProperty"></param>
        public ProjectProperty(IProjectProperty iProjectProperty)
            {
            // Any exception is logged and swallowed, leaving the remaining properties at their
            // defaults; unlike ProjectInfo, null strings are copied as null.
            try
                {
                Display = iProjectProperty.Display;
                Key = iProjectProperty.Key;
                Name = iProjectProperty.Name;
                Value = iProjectProperty.Value;
				}
            catch (Exception ex)
                {
                Logging.OperationError("Type conversion error : ProjectProperty(IProjectProperty)", ex);
                }
            }

        /// <summary>
        /// Converts this ProjectProperty object to the ServiceContract1B version of the object.
        /// Need this because SC versioning doesn't allow simply sharing a common SC class definition.
        /// </summary>
        /// <returns>ProjectProperty object (ServiceContract1B version)</returns>
        public ServiceContract1B.ProjectProperty ToServiceContract1B()
            {
            // Fields are copied one by one because each contract version needs its own class; a
            // property added here must be added to the mapping too.
            return new ServiceContract1B.ProjectProperty
                {
                Display = this.Display,
                Key = this.Key,
                Value = this.Value,
                Name = this.Name,
                };
            }

        /// <summary>
        /// Provides a shallow copy of this object.
        /// </summary>
        /// <returns>New copy of this object.</returns>
        public ProjectProperty DeepCopy()
            {
            // Despite the name, this is a shallow copy; it is independent in practice because
            // every field is a bool or an immutable string.
            return (ProjectProperty)this.MemberwiseClone();
            }
        }
    }
