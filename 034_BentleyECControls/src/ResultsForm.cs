using System;
using System.Windows.Forms;
using Bentley.EC.Persistence.Query;
using Bentley.EC.Presentation.Navigation;
using Bentley.ECSystem.Repository;

namespace Bentley.EC.Controls
    {
    /// <summary>
    /// Shows the instances a query finds, in a content view over a search node that holds the
    /// query. Whether they show as a grid or a list is the view service's choice for the content
    /// group; the flag is kept for the caller.
    /// </summary>
    public class ResultsForm : Form
        {
        private readonly ContentControl m_contentControl = new ContentControl { Dock = DockStyle.Fill };

        public ResultsForm (RepositoryConnection connection, ECQuery query, bool showResultsInGrid)
            {
            Text = LocalizedStrings.ResultsForm_Title;
            Size = new System.Drawing.Size(640, 480);
            Controls.Add(m_contentControl);
            ShowResultsInGrid = showResultsInGrid;

            SearchNavNode node = new SearchNavNode("StandardDisplayItemTypes", Guid.NewGuid().ToString());
            node.Label = Text;
            node.Connection = connection;
            node.Queries.Add(query);
            m_contentControl.SetBaseNode(connection, node);
            }

        public bool ShowResultsInGrid { get; private set; }
        }
    }
