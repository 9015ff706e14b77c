using System.Collections.Generic;
using Bentley.EC.Presentation.Content;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects.Instance;
using Bentley.ECSystem;
using Bentley.ECSystem.Session;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// A content model over instances the caller already holds (for editing them in a grid),
    /// with no repository query: every instance is one row, all on one page.
    /// </summary>
    public class InMemoryContentModelAdapter : ContentModelAdapter
        {
        private readonly ECSession m_session;
        private readonly int m_count;
        private readonly IList<IECInstance> m_instances;

        public InMemoryContentModelAdapter (ContentGroup contentGroup, ECSession session, int count, IList<IECInstance> instances)
            : base(contentGroup, count, null)
            {
            m_session = session;
            m_count = count;
            m_instances = instances;
            }

        public override ContentServicePageableContainer GetModel ()
            {
            return new ContentServicePageableContainer(m_session, m_count, m_count, new ListBasedRandomCursorDataSupplier<IECInstance>(m_instances), ContentGroup);
            }
        }
    }
