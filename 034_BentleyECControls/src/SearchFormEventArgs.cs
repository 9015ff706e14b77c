/*
 * Passes a QueryForm to event handlers; after the parameterless constructor, QueryForm returns
 * null.
 */
using System;

namespace Bentley.EC.Controls
{
    public class SearchFormEventArgs : EventArgs
    {

        QueryForm m_queryForm;

        public SearchFormEventArgs() { }

        public SearchFormEventArgs(QueryForm queryForm)
        {
            m_queryForm = queryForm;
        }

        public QueryForm QueryForm
        {
            get { return m_queryForm; }
        }
    }
}
