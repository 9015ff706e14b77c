/*
 * Gathers comment instances of the requested kinds into one list that the collector keeps and
 * exposes, as the base collector passes each instance to CollectCallback.
 */
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.Markup
    {
    ///<summary>
    ///InstanceCollector inherited class used to collect comment ECInstances for use in the rest of the application.
    ///</summary>
    internal class CommentCollector : InstanceCollector
        {
        ECInstanceList       m_comments = new ECInstanceList ();
        CommentType          m_typeToCollect;

        public CommentCollector (CommentType typeToCollect)
            {
            m_typeToCollect = typeToCollect;
            }
    
        protected override bool CollectCallback(IECInstance ecInstance, object userObj)
            {
            // Audit and User are tested as bit flags, so a value holding both collects both kinds;
            // an instance matching the audit class is never also checked against the user class.
            if((CommentType.Audit == (m_typeToCollect & CommentType.Audit)) && IsMatch (ecInstance, MarkupECSchema.AuditCommentClass))
                m_comments.Add (ecInstance);
            else if((CommentType.User == (m_typeToCollect & CommentType.User)) && IsMatch (ecInstance, CommentClassHelper.CommentClass))
                m_comments.Add (ecInstance);
    
            // False means never stop early, so every instance offered is examined.
            return false;
            }

        /// <summary>
        /// A change here affects only instances seen afterwards; ones already gathered stay in
        /// Comments.
        /// </summary>
        public CommentType TypeToCollect
            {
            get { return m_typeToCollect;}
            set { m_typeToCollect = value;}
            }

        public ECInstanceList Comments
            {
            get {return m_comments;}
            }
        }
    
    }
