/*
 * Process-wide registry of expression builder cards, keyed by namespace and method name.
 * RegisterUI stores each card under a "#$#" key and records a dotted name that points at that key.
 * GetUIObject looks a card up by the "#$#" key and also records it as the selected card. The two
 * list getters hand out the live dictionaries, not copies.
 */
using System.Collections.Generic;

namespace Bentley.UI.WpfComponents
{
    public class ExpressionBuilderCardManager
    {
        private readonly Dictionary<string, IExpressionBuilderCard> m_functionDictionary;
        private readonly Dictionary<string, string> m_NameSpaceAndMethodDictionary;

        private ExpressionBuilderCardManager()
        {
            m_functionDictionary = new Dictionary<string, IExpressionBuilderCard>();
            m_NameSpaceAndMethodDictionary = new Dictionary<string, string>();
        }

        /// <summary>
        /// Double-checked locking: the unlocked check skips the lock once the instance exists, and
        /// the second check inside the lock keeps two threads that both saw null from creating two
        /// instances.
        /// </summary>
        public static ExpressionBuilderCardManager Instance
        {
            get
            {
                if (m_instance == null)
                {
                    lock (m_syncLock)
                    {
                        if (m_instance == null)
                        {
                            m_instance = new ExpressionBuilderCardManager();
                        }
                    }
                }
                return m_instance;
            }
        }

        public IExpressionBuilderCard SelectedUIObject { get; set; }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible")]
        public static HashSet<string> IdentityEntries = new HashSet<string>();

        /// <summary>
        /// Registering ("Math", "Abs", card) stores card under "Math#$#Abs" and maps "Math.Abs" to
        /// "Math#$#Abs". Registering the same pair again replaces both entries, so the last card
        /// wins. Dotted names can collide: ("A.B", "C") and ("A", "B.C") both give "A.B.C", and the
        /// later registration takes that mapping.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1707:IdentifiersShouldNotContainUnderscores")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public void RegisterUI(string m_namespace, string methodName, IExpressionBuilderCard ui)
        {
            string key = m_namespace + "#$#" + methodName;
            if (m_functionDictionary.ContainsKey(key))
            {
                m_functionDictionary.Remove(key);
            }
            m_functionDictionary.Add(key, ui);

            string nameSpaceAndMethodKey = m_namespace + "." + methodName;
            if (m_NameSpaceAndMethodDictionary.ContainsKey(nameSpaceAndMethodKey))
            {
                m_NameSpaceAndMethodDictionary.Remove(nameSpaceAndMethodKey);
            }
            m_NameSpaceAndMethodDictionary.Add(nameSpaceAndMethodKey, key);
        }

        /// <summary>
        /// Expects the "#$#" key, not the dotted name; a dotted name has to be translated first
        /// through GetAllNameSpaceAndMethodList. An empty, null or unknown key returns null and
        /// also clears SelectedUIObject.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public IExpressionBuilderCard GetUIObject(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                SelectedUIObject = null;
                return null;
            }
            // TryGetValue sets the out value to null when the key is missing.
            m_functionDictionary.TryGetValue(key, out IExpressionBuilderCard expressionBuilderCard);
            SelectedUIObject = expressionBuilderCard;
            return expressionBuilderCard;
        }

        /// <summary>
        /// Returns the internal dictionary itself, so callers who change it change the registry.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public Dictionary<string, IExpressionBuilderCard> GetAllUIList()
        {
            return m_functionDictionary;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly")]
        public Dictionary<string, string> GetAllNameSpaceAndMethodList()
        {
            return m_NameSpaceAndMethodDictionary;
        }
        private static ExpressionBuilderCardManager m_instance = null;
        private static readonly object m_syncLock = new object();
    }
}
