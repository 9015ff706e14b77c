using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Defines a type used when entering the AutoComplete Entry list
    /// </summary>
    public interface IAutoCompleteEntry
    {
        /// <summary>
        /// List of match strings that should match to this item.
        /// Can also include the name of this item.
        /// </summary>
        IList<string>       MatchStrings { get; }

        /// <summary>
        /// In this context the name is the unique string to display to the user
        /// when this AutoComplete query matches.
        /// </summary>
        string              Name { get; set; }

        ///<summary></summary>
        bool                Equals(string name);
    }
}
