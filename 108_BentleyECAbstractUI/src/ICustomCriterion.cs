using Bentley.ECObjects.Schema;
using Bentley.EC.Persistence.Query;

namespace Bentley.EC.AbstractUI
    {
    /// <summary>
    /// Represents a single criterion of a logical OR grouping that does not map
    /// to a single NamedProperty (such as color, thickness, level, priority, etc)
    /// </summary>
    public interface ICustomCriterion
        {
        /// <summary>
        /// The name of the criterion
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The class of the current context, can be set using a subclass to filter more.
        ///</summary>
        IECClass Class { get; set; }

        /// <summary>
        /// The where parameter, translated into sql.
        /// </summary>
        WhereCriterion WhereCriterion { get; set; }

        /// <summary>
        /// A natural language expression of the WhereCriterion
        /// </summary>
        string NaturalLanguage { get; }

        /// <summary>
        /// A new fresh WhereCriteria to allow the UI to add the current WhereCriterion to the new WhereCriteria
        /// </summary>
        void OnUpdateQuery (WhereCriteria whereCriteria, WhereCriterion whereCriterion);
        }
    }
