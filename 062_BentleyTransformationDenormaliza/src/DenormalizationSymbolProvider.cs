/*
 * Exposes one row to EC expressions by placing a value symbol for each column in a child context,
 * then registering that context under a namespace symbol named after the provider.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Xml;
using Bentley.ECObjects.Expressions;

namespace Bentley.Transformation.Denormalization
    {
    /// <summary>
    /// Publishes the values of one row to EC expressions as variables named after the columns, inside the
    /// namespace given as the provider name (for example denorm.Length).
    /// </summary>
    internal class DenormalizationSymbolProvider : IECSymbolProvider
        {
        readonly List<string> m_names;
        readonly DataRowAsList m_values;

        public DenormalizationSymbolProvider(string name, List<string> variableNames, DataRowAsList variableValues)
            {
            Name = name;
            m_names = variableNames;
            m_values = variableValues;
            }

        public string Name { get; private set; }

        public void PublishSymbols(ref ECContext context, object contextObject, StringCollection requiredSymbolSets)
            {
            // A null set list means the caller wants every provider. Otherwise the row is
            // published only when this provider's name is listed.
            if (null != requiredSymbolSets && !requiredSymbolSets.Contains(Name))
                return;

            ECContext row = new ECContext();
            // Pairs names and values by position and stops at the shorter list. For example, 3
            // names and 2 values yield 2 symbols.
            for (int i = 0; i < m_names.Count && i < m_values.Count; i++)
                row.AddSymbol(new ValueSymbol(m_names[i], m_values[i]));
            context.AddSymbol(new NamespaceSymbol(Name, row));
            }

        public void SymbolUsageComplete(StringCollection requiredSymbolSets)
            {
            }

        public void DocumentSymbols(XmlTextWriter xwriter)
            {
            }
        }
    }
