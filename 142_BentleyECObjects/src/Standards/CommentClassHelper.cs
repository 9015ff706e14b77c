using System;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using SchemaStandards = Bentley.ECObjects.Standards.StandardSchemas;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// This class assists in the creation of standard classes.
    /// </summary>
    public class CommentClassHelper
        {
        /// <summary>
        /// The ECClass name of the Comment ECClass
        /// </summary>
        public const string Comment_Class_Name = "Comment";

        /// <summary>
        /// The ECProperty used to store a comment
        /// </summary>
        public const string Comment_Comment_Property = "Comment";

        /// <summary>
        /// The ECProperty used to store the reviewer of this comment
        /// </summary>
        public const string Comment_Reviewer_Property = "Reviewer";

        /// <summary>
        /// The ECProperty used to store date/time this comment was made
        /// </summary>
        public const string Comment_Date_Property = "Date";

        /// <summary>
        /// The ECProperty used to store the source of the comment
        /// </summary>
        public const string Comment_Source_Property = "Source";

        /// <summary>
        /// The ECProperty used to store the reference for the comment
        /// </summary>
        public const string Comment_Reference_Property = "Reference";

        /// <summary>
        /// Filled lazily on first access with no locking, and kept for the life of the process.
        /// </summary>
        private static IECClass s_commentClass;

        ///<summary>Gets the IECClass that represents the standard ECClass "Comment".</summary>
        public static IECClass CommentClass
            {
            get
                {
                if (null == s_commentClass)
                    {
                    // This class is looked up in Bentley_Common_Classes, not in
                    // Bentley_Standard_Classes like the classes in StandardClassesHelper.
                    s_commentClass = SchemaStandards.Bentley_Common_Classes_Schema[Comment_Class_Name];
                    if (null == s_commentClass)
                        throw ThrowingPolicy.Apply (new EnvironmentalException ("Failed to locate standard class \"" + Comment_Class_Name + "\" which should always be locatable. Is Bentley_Common_Classes schema registered?"));
                    }
                return s_commentClass;
                }
            }
         
        /// <summary>
        /// Creates an <see cref="IECInstance"/> that represents the standard class "Comment".
        /// </summary>
        /// <param name="comment">A comment to add to the instance or class.</param>
        /// <param name="source">The source of the comment.</param>
        /// <param name="reference">The reference of the comment.</param>
        public static IECInstance CreateCommentInstance (string comment, string source, string reference)
            {
            // A null reviewer means the current user name is recorded as the reviewer.
            return CreateCommentInstanceWithReviewer (comment, source, reference, null);
            }

        /// <summary>
        /// Creates an <see cref="IECInstance"/> that represents the standard class "Comment" while setting the reviewer to something other than the default
        /// </summary>
        /// <param name="comment">A comment to add to the instance or class.</param>
        /// <param name="source">The source of the comment.</param>
        /// <param name="reference">The reference of the comment.</param>
        /// <param name="reviewer">This is the reviewer of the comment. When null, the current user name is used.</param>
        /// <returns>An instance of "Comment".</returns>
        public static IECInstance CreateCommentInstanceWithReviewer (string comment, string source, string reference, string reviewer)
            {
            // Empty strings are accepted, and only null is rejected.
            if (null == comment)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("comment"));
            if (null == source)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("source"));
            if (null == reference)
                throw ThrowingPolicy.Apply (new ArgumentNullException ("reference"));

            IECInstance instance;
            instance = CommentClass.CreateInstance ();

            // Each comment gets a fresh GUID as its instance Id, so two comments with the same
            // text still have distinct Ids.
            instance.InstanceId = Guid.NewGuid().ToString();
            instance.SetAsString (Comment_Comment_Property, comment);
            instance.SetAsString (Comment_Source_Property, source);
            instance.SetAsString (Comment_Reference_Property, reference);
            // Environment.UserName is the account running the process, not necessarily the person
            // writing the comment.
            instance.SetAsString (Comment_Reviewer_Property, (reviewer != null ? reviewer : System.Environment.UserName));
            // The date is stored in UTC as a DateTime native value. Callers must convert it for
            // local display.
            instance[Comment_Date_Property].NativeValue = DateTime.UtcNow;
            return instance;
            }
        }
    }
