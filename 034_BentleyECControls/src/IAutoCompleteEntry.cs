/*
 * Describes an auto-complete entry by a settable name and a read-only list of strings it matches.
 */
namespace Bentley.EC.Controls {

    public interface IAutoCompleteEntry {
        #region Properties
        System.Collections.Generic.IList<string> MatchStrings { get; }
        string Name { get; set; }
        #endregion // Properties

        #region Methods
        /// <summary>
        /// Compares against a plain name string rather than another entry.
        /// </summary>
        bool Equals(string name);
        #endregion // Methods
    }
}
