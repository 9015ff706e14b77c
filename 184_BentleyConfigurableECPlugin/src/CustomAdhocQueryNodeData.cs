/*
 * Carries the label, icon key and query for one dynamically supplied ad hoc query node, plus the
 * navigation node it is later linked to.
 */
using System.Windows.Forms;
using Bentley.Exceptions;

using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;

using Bentley.EC.Presentation.Navigation;

using Bentley.ECSystem.Session;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

using Bentley.EC.AbstractUI;
using Bentley.Collections;
using Bentley.Logging;


namespace Bentley.ConfigurableECPlugin
{
   public class CustomAdhocQueryNodeData
       {
           //For Dynamic Data, please fill this structure.
            private string              m_label;
            private string              m_iconKey;      
            /// <summary>
            /// The query is stored exactly as passed; null is not rejected.
            /// </summary>
            private ECQuery             m_query;      
            private NavNode             m_node;

            /// <summary>
            /// Internal, so only code in this assembly creates these; label, icon key and query are
            /// fixed from here on.
            /// </summary>
            internal CustomAdhocQueryNodeData (string label, string iconKey, ECQuery query)
            {
                m_label = label;
                m_iconKey = iconKey;
                m_query = query;
            }

           public string Label
           {
               get
               {
                   return this.m_label;
               }            
           }

           public string IconKey
           {
               get
               {
                   return this.m_iconKey;
               }
           }

           public ECQuery Query
            {
                get
                {
                    return this.m_query;
                }
            }
                   
           /// <summary>
           /// The only mutable member: it stays null until a caller assigns the node, and nothing
           /// here checks or clears it.
           /// </summary>
           public NavNode Node
            {
                get
                {
                    return this.m_node;
                }
                
                set
                {
                    this.m_node = value;
                }
            }
       }

}
