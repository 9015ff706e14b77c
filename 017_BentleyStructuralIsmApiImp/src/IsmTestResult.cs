/*
 * Builds a tree of comparison test results, where branch nodes group children and leaf nodes hold
 * one pass or fail outcome with expected, actual and tolerance text. Counts, pass state and
 * summary text are worked out on each read by walking the tree. A node's slash-joined path comes
 * from following parent links up to the top. Pruning methods turn wildcard or regex filters into
 * Regex objects, then walk down the tree removing matching or passed children and clearing their
 * parent links. The same public members are exposed through three versions of the result
 * interface, and an XML report is built by a recursive walk from the node it is called on.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Api_3_0 = Bentley.Structural.Ism.Api_3_0;
using Api = Bentley.Structural.Ism.Api_5_0;
using System.IO;
using System.Xml;

namespace Bentley.Structural.Ism.ApiImp
{
    /// <summary>
    /// Shared base for leaf and branch nodes. Each explicit interface member below only forwards to
    /// the matching public member, so behaviour changes belong in the public members, not in these
    /// forwarders.
    /// </summary>
    public abstract class IsmTestResult : Api_3_0.IIsmTestResult, Api_4_0.IIsmTestResult, Api_5_0.IIsmTestResult        
    {
        /// <summary>
        /// Set once by the constructor and never changed; it is the last segment of Path.
        /// </summary>
        string m_name;
        /// <summary>
        /// Null for a top node or a detached node; a branch sets it when it adds the node and
        /// clears it when it removes it.
        /// </summary>
        IsmTestResult m_parent;

        string Api_3_0.IIsmTestResult.Actual
        {
            get { return Actual; }
        }

        System.Collections.Generic.IList<Api_3_0.IIsmTestResult> Api_3_0.IIsmTestResult.Children
        {
            // For a branch, Children is a fresh copy of its list, so the cast result is separate
            // from the branch's own storage.
            get { return IsmUtilities.CastList<IsmTestResult, Api_3_0.IIsmTestResult>(Children); }
        }

        string Api_3_0.IIsmTestResult.Comparison
        {
            get { return Comparison; }
        }

        string Api_3_0.IIsmTestResult.Expected
        {
            get { return Expected; }
        }

        bool Api_3_0.IIsmTestResult.Failed
        {
            get { return Failed; }
        }

        int Api_3_0.IIsmTestResult.FailedTestCount
        {
            get { return FailedTestCount; }
        }

        string Api_3_0.IIsmTestResult.GenerateXmlReport(string testName)
        {
            return GenerateXmlReport(testName);
        }

        bool Api_3_0.IIsmTestResult.IsBranch
        {
            get { return IsBranch; }
        }

        bool Api_3_0.IIsmTestResult.IsLeaf
        {
            get { return IsLeaf; }
        }

        string Api_3_0.IIsmTestResult.Name
        {
            get { return Name; }
        }

        Bentley.Structural.Ism.Api_3_0.IIsmTestResult Api_3_0.IIsmTestResult.Parent
        {
            get { return Parent; }
        }

        bool Api_3_0.IIsmTestResult.Passed
        {
            get { return Passed; }
        }

        int Api_3_0.IIsmTestResult.PassedTestCount
        {
            get { return PassedTestCount; }
        }

        void Api_3_0.IIsmTestResult.RemovePassedTests()
        {
            RemovePassedTests();
        }

        void Api_3_0.IIsmTestResult.Remove()
        {
            Remove();
        }

        void Api_3_0.IIsmTestResult.RemoveTestsViaWildCard(string pathExpression)
        {
            RemoveTestsViaWildCard(pathExpression);
        }

        void Api_3_0.IIsmTestResult.RemoveTestsViaWildCard(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression)
        {
            RemoveTestsViaWildCard(pathExpression, comparisonExpression, expectedExpression, actualExpression);
        }

        void Api_3_0.IIsmTestResult.RemoveTestsViaRegex(string pathExpression)
        {
            RemoveTestsViaRegex(pathExpression);
        }

        void Api_3_0.IIsmTestResult.RemoveTestsViaRegex(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression)
        {
            RemoveTestsViaRegex(pathExpression, comparisonExpression, expectedExpression, actualExpression);
        }

        string Api_3_0.IIsmTestResult.SummaryText
        {
            get { return SummaryText; }
        }

        string Api_3_0.IIsmTestResult.Tolerance
        {
            get { return Tolerance; }
        }


        string Bentley.Structural.Ism.Api_4_0.IIsmTestResult.Actual
        {
            get { return Actual; }
        }

        System.Collections.Generic.IList<Bentley.Structural.Ism.Api_4_0.IIsmTestResult> Bentley.Structural.Ism.Api_4_0.IIsmTestResult.Children
        {
            get { return IsmUtilities.CastList<IsmTestResult, Bentley.Structural.Ism.Api_4_0.IIsmTestResult>(Children); }
        }

        string Bentley.Structural.Ism.Api_4_0.IIsmTestResult.Comparison
        {
            get { return Comparison; }
        }

        string Bentley.Structural.Ism.Api_4_0.IIsmTestResult.Expected
        {
            get { return Expected; }
        }

        bool Bentley.Structural.Ism.Api_4_0.IIsmTestResult.Failed
        {
            get { return Failed; }
        }

        int Bentley.Structural.Ism.Api_4_0.IIsmTestResult.FailedTestCount
        {
            get { return FailedTestCount; }
        }

        string Bentley.Structural.Ism.Api_4_0.IIsmTestResult.GenerateXmlReport(string testName)
        {
            return GenerateXmlReport(testName);
        }

        bool Bentley.Structural.Ism.Api_4_0.IIsmTestResult.IsBranch
        {
            get { return IsBranch; }
        }

        bool Bentley.Structural.Ism.Api_4_0.IIsmTestResult.IsLeaf
        {
            get { return IsLeaf; }
        }

        string Bentley.Structural.Ism.Api_4_0.IIsmTestResult.Name
        {
            get { return Name; }
        }

        Bentley.Structural.Ism.Api_4_0.IIsmTestResult Bentley.Structural.Ism.Api_4_0.IIsmTestResult.Parent
        {
            get { return Parent; }
        }

        bool Bentley.Structural.Ism.Api_4_0.IIsmTestResult.Passed
        {
            get { return Passed; }
        }

        int Bentley.Structural.Ism.Api_4_0.IIsmTestResult.PassedTestCount
        {
            get { return PassedTestCount; }
        }

        void Bentley.Structural.Ism.Api_4_0.IIsmTestResult.RemovePassedTests()
        {
            RemovePassedTests();
        }

        void Bentley.Structural.Ism.Api_4_0.IIsmTestResult.Remove()
        {
            Remove();
        }

        void Bentley.Structural.Ism.Api_4_0.IIsmTestResult.RemoveTestsViaWildCard(string pathExpression)
        {
            RemoveTestsViaWildCard(pathExpression);
        }

        void Bentley.Structural.Ism.Api_4_0.IIsmTestResult.RemoveTestsViaWildCard(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression)
        {
            RemoveTestsViaWildCard(pathExpression, comparisonExpression, expectedExpression, actualExpression);
        }

        void Bentley.Structural.Ism.Api_4_0.IIsmTestResult.RemoveTestsViaRegex(string pathExpression)
        {
            RemoveTestsViaRegex(pathExpression);
        }

        void Bentley.Structural.Ism.Api_4_0.IIsmTestResult.RemoveTestsViaRegex(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression)
        {
            RemoveTestsViaRegex(pathExpression, comparisonExpression, expectedExpression, actualExpression);
        }

        string Bentley.Structural.Ism.Api_4_0.IIsmTestResult.SummaryText
        {
            get { return SummaryText; }
        }

        string Bentley.Structural.Ism.Api_4_0.IIsmTestResult.Tolerance
        {
            get { return Tolerance; }
        }


        string Api_5_0.IIsmTestResult.Actual
        {
            get { return Actual; }
        }

        System.Collections.Generic.IList<Api_5_0.IIsmTestResult> Api_5_0.IIsmTestResult.Children
        {
            get { return IsmUtilities.CastList<IsmTestResult, Api_5_0.IIsmTestResult>(Children); }
        }

        string Api_5_0.IIsmTestResult.Comparison
        {
            get { return Comparison; }
        }

        string Api_5_0.IIsmTestResult.Expected
        {
            get { return Expected; }
        }

        bool Api_5_0.IIsmTestResult.Failed
        {
            get { return Failed; }
        }

        int Api_5_0.IIsmTestResult.FailedTestCount
        {
            get { return FailedTestCount; }
        }

        string Api_5_0.IIsmTestResult.GenerateXmlReport(string testName)
        {
            return GenerateXmlReport(testName);
        }

        bool Api_5_0.IIsmTestResult.IsBranch
        {
            get { return IsBranch; }
        }

        bool Api_5_0.IIsmTestResult.IsLeaf
        {
            get { return IsLeaf; }
        }

        string Api_5_0.IIsmTestResult.Name
        {
            get { return Name; }
        }

        Bentley.Structural.Ism.Api_5_0.IIsmTestResult Api_5_0.IIsmTestResult.Parent
        {
            get { return Parent; }
        }

        bool Api_5_0.IIsmTestResult.Passed
        {
            get { return Passed; }
        }

        int Api_5_0.IIsmTestResult.PassedTestCount
        {
            get { return PassedTestCount; }
        }

        void Api_5_0.IIsmTestResult.RemovePassedTests()
        {
            RemovePassedTests();
        }

        void Api_5_0.IIsmTestResult.Remove()
        {
            Remove();
        }

        void Api_5_0.IIsmTestResult.RemoveTestsViaWildCard(string pathExpression)
        {
            RemoveTestsViaWildCard(pathExpression);
        }

        void Api_5_0.IIsmTestResult.RemoveTestsViaWildCard(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression)
        {
            RemoveTestsViaWildCard(pathExpression, comparisonExpression, expectedExpression, actualExpression);
        }

        void Api_5_0.IIsmTestResult.RemoveTestsViaRegex(string pathExpression)
        {
            RemoveTestsViaRegex(pathExpression);
        }

        void Api_5_0.IIsmTestResult.RemoveTestsViaRegex(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression)
        {
            RemoveTestsViaRegex(pathExpression, comparisonExpression, expectedExpression, actualExpression);
        }

        string Api_5_0.IIsmTestResult.SummaryText
        {
            get { return SummaryText; }
        }

        string Api_5_0.IIsmTestResult.Tolerance
        {
            get { return Tolerance; }
        }


        protected IsmTestResult(string name)
        {
            m_name = name;
        }

        public string Name
        {
            get { return m_name; }
        }


        /// <summary>
        /// Rebuilt through the parent chain on every read: a branch ADS holding NSpan2 holding a
        /// leaf Width yields ADS/NSpan2/Width. After a node is detached, its path starts again at
        /// its own name.
        /// </summary>
        public string Path
        {
            get
            {
                string parentPath = "";
                if (m_parent != null)
                {
                    parentPath = m_parent.Path + "/";
                }
                return parentPath + Name;
            }
        }

        /// <summary>
        /// Classifies the node by checking whether its Expected and Actual text equals the
        /// comparer's null description.
        /// </summary>
        public string Comparison
        {
            get
            {
                bool leftIsNull = (this.Expected == IsmModelComparer.NullDescription);
                bool rightIsNull = (this.Actual == IsmModelComparer.NullDescription);
                // Both equal to the null description, or neither, means the values are compared
                // rather than added or deleted.
                if (leftIsNull == rightIsNull)
                {
                    return "CMP";
                }
                else if (leftIsNull == true)
                {
                    // Only the expected side is missing, so the item appears only in the actual
                    // data.
                    return "ADD";
                }
                else if (rightIsNull == true)
                {
                    // Only the actual side is missing, so the item appears only in the expected
                    // data.
                    return "DEL";
                }
                return "CMP";
            }
        }


        public IsmTestResult Parent
        {
            get { return m_parent; }
        }

        /// <summary>
        /// Only changes the link; it does not add to or remove from any branch's child list, so
        /// branches call it together with their own list change.
        /// </summary>
        public void SetParent(IsmTestResult parent)
        {
            m_parent = parent;
        }

        /// <summary>
        /// Detaches this node and its subtree through the parent's RemoveChild; on a node with no
        /// parent it does nothing.
        /// </summary>
        public void Remove()
        {
            IsmTestResult parent = this.Parent;
            if (parent != null)
            {
                parent.RemoveChild(this);
            }
        }

        /// <summary>
        /// Branches drop the child from their list and unlink it; leaves have nothing to drop.
        /// </summary>
        protected abstract void RemoveChild(IsmTestResult child);

        /// <summary>
        /// Branches prune passed children recursively; leaves do nothing.
        /// </summary>
        public abstract void RemovePassedTests();

        /// <summary>
        /// Specify "ADS.NSpan*/2" for pathExpression to delete NSpan2 branch.
        /// </summary>
        public void RemoveTestsViaWildCard(string pathExpression)
        {
            string pathRegexPattern = WildCardToRegexExcludingSlashes(pathExpression);
            RemoveTestsViaRegex(pathRegexPattern);
        }

        public void RemoveTestsViaWildCard(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression)
        {
            string pathRegexPattern = null;
            // The slash-excluding converter has no null default, so a null path goes to
            // WildCardToRegex and becomes ^.*$, which matches every path.
            if (pathExpression == null)
            {
                pathRegexPattern = WildCardToRegex(pathExpression);
            }
            else
            {
                pathRegexPattern = WildCardToRegexExcludingSlashes(pathExpression);
            }

            // Each null filter becomes ^.*$, so an omitted field matches anything, including empty
            // text.
            string comparisonRegexPattern = WildCardToRegex(comparisonExpression);
            string expectedRegexPattern = WildCardToRegex(expectedExpression);
            string actualRegexPattern = WildCardToRegex(actualExpression);

            RemoveTestsViaRegex(pathRegexPattern, comparisonRegexPattern, expectedRegexPattern, actualRegexPattern);
        }

        /// <summary>
        /// Turns a whole-string wildcard into an anchored regex where * and ? may also match
        /// slashes; for example A?C* becomes ^A.C.*$, and null is treated as *.
        /// </summary>
        static string WildCardToRegex(string wildCardExpression)
        {
            wildCardExpression = wildCardExpression ?? "*";
            // Escaping first makes every other regex metacharacter literal, so only * and ? keep a
            // wildcard meaning after the replacements.
            string regexPattern = Regex.Escape(wildCardExpression);           
            regexPattern = regexPattern.Replace(@"\*", @".*");
            regexPattern = regexPattern.Replace(@"\?", @".");
            // Anchoring at both ends makes the pattern match the whole value, not a substring.
            regexPattern = "^" + regexPattern + "$";
            return regexPattern;
        }

        /// <summary>
        /// Same conversion as WildCardToRegex, but * becomes [^/]* and ? becomes [^/], so matches
        /// stay within one path segment.
        /// </summary>
        static string WildCardToRegexExcludingSlashes(string wildCardExpression)
        {
            string regexPattern = Regex.Escape(wildCardExpression);
            regexPattern = regexPattern.Replace(@"\*", @"[^/]*");
            regexPattern = regexPattern.Replace(@"\?", @"[^/]");
            regexPattern = "^" + regexPattern + "$";
            return regexPattern;
        }

        public void RemoveTestsViaRegex(string pathExpression)
        {
            // The path pattern is used as given, with no anchors added, so it matches wherever it
            // occurs in a path. The other three filters become ^.*$.
            RemoveTestsViaRegex(pathExpression, WildCardToRegex("*"), WildCardToRegex("*"), WildCardToRegex("*"));
        }

        public void RemoveTestsViaRegex(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression)
        {
            // All four patterns are compiled before any removal, so an invalid pattern throws
            // ArgumentException and leaves the tree unchanged.
            Regex pathRegex = new Regex(pathExpression);
            Regex comparisonRegex = new Regex(comparisonExpression);
            Regex expectedRegex = new Regex(expectedExpression);
            Regex actualRegex = new Regex(actualExpression);
            RemoveTests(pathRegex, comparisonRegex, expectedRegex, actualRegex);
        }

        /// <summary>
        /// Branches remove descendants for which all four regexes match; leaves do nothing.
        /// </summary>
        public abstract void RemoveTests(Regex pathRegex, Regex comparisonRegex, Regex expectedRegex, Regex actualRegex);


        public abstract int PassedTestCount { get; }
        public abstract int FailedTestCount { get; }

        /// <summary>
        /// Needs at least one passed result and no failed ones. Counts of 3 and 0 give Passed, 3
        /// and 1 give Failed, and an empty branch with 0 and 0 is neither.
        /// </summary>
        public bool Passed
        {
            get { return (PassedTestCount > 0 && FailedTestCount == 0); }
        }

        public bool Failed
        {
            get { return (FailedTestCount > 0); }
        }

        public abstract bool IsBranch { get; }
        public abstract bool IsLeaf { get; }

        public abstract List<IsmTestResult> Children { get; }

        /// <summary>
        /// The base returns empty text. Leaves override these with their stored values, which the
        /// constructors do not null-check for expected and actual.
        /// </summary>
        public virtual string Expected { get { return ""; } }
        public virtual string Actual { get { return ""; } }
        public virtual string Tolerance { get { return ""; } }


        #region Summary

        /// <summary>
        /// For a failed leaf Width with expected 10 and actual 12, this yields "Width: FAILED OK=0
        /// NG=1 Expected =10 Actual=12 Tolerance=".
        /// </summary>
        public virtual string SummaryText
        {
            get
            {                
                string summary = this.Name + ":";
                if (Failed)
                {
                    summary += " FAILED";
                }
                
                summary += " OK=" + this.PassedTestCount.ToString();
                summary += " NG=" + this.FailedTestCount.ToString();
                summary += " Expected =" + this.Expected;
                summary += " Actual=" + this.Actual;
                summary += " Tolerance=" + this.Tolerance;
                return summary;
            }
        }

        #endregion

        #region XML Report

        /// <summary>
        /// Serializes the full report document into a string through a StringWriter.
        /// </summary>
        string GenerateXmlReport(string testName)
        {
            XmlDocument document = GenerateXmlReportDoc(testName);
            TextWriter textWriter = new StringWriter();
            document.Save(textWriter);
            return textWriter.ToString();            
        }

        /// <summary>
        /// Builds a fresh document whose single root element carries the test name and the version
        /// attributes, with this node's tree nested beneath it.
        /// </summary>
        public XmlDocument GenerateXmlReportDoc(string testName)
        {
            XmlDocument document = new XmlDocument();
            XmlElement rootElement = document.CreateElement("IsmModelComparison");
            document.AppendChild(rootElement);
            rootElement.SetAttribute("TestName", testName);
            rootElement.SetAttribute("IsmApiVersion", IsmApiImplementation.ApiVersion.ToString());
            rootElement.SetAttribute("IsmImplementationVersion", IsmApiImplementation.ImplementationVersion());
            // Uses the local current date in the current culture's long format, so two reports of
            // the same tree can differ.
            rootElement.SetAttribute("Date", DateTime.Now.ToLongDateString());

            this.AppendToXmlReport(document, rootElement);
            return document;
        }

        /// <summary>
        /// Depth-first walk that nests each child's Test element inside its parent's element and
        /// keeps child order. Leaves return null Children, so the null check ends the recursion
        /// there.
        /// </summary>
        void AppendToXmlReport(XmlDocument document, XmlElement parentElement)
        {
            XmlElement testResultElement = CreateXmlReportElement(document);
            parentElement.AppendChild(testResultElement);
            List<IsmTestResult> children = this.Children;
            if (children != null)
            {
                foreach (IsmTestResult child in children)
                {
                    child.AppendToXmlReport(document, testResultElement);
                }
            } 
        }

        XmlElement CreateXmlReportElement(XmlDocument document)
        {
            XmlElement testElement = document.CreateElement("Test");
            testElement.SetAttribute("Name", Name);

            // FAILED only when some failure exists in the subtree. An empty branch, which is not
            // Passed, is still written as OK.
            string status = (this.Failed) ? "FAILED" : "OK";
            testElement.SetAttribute("Status", status);
            testElement.SetAttribute("OK", this.PassedTestCount.ToString());
            testElement.SetAttribute("NG", this.FailedTestCount.ToString());
            testElement.SetAttribute("Expected", this.Expected);
            testElement.SetAttribute("Actual", this.Actual);
            testElement.SetAttribute("Tolerance", this.Tolerance);

            return testElement;
        }

        #endregion
    }


    /// <summary>
    /// Holds a single result. Its counts are always 1 and 0 or 0 and 1, and its removal methods do
    /// nothing because it owns no children.
    /// </summary>
    public sealed class IsmTestResultLeaf : IsmTestResult
    {
        bool m_passed;
        string m_expected;
        string m_actual;
        string m_tolerance;

        /// <summary>
        /// Tolerance is fixed to empty text for this overload.
        /// </summary>
        public IsmTestResultLeaf(string testName, bool passed, string expected, string actual)
            : base(testName)
        {
            this.m_passed = passed;
            this.m_expected = expected;
            this.m_actual = actual;
            m_tolerance = "";
        }

        public IsmTestResultLeaf(string testName, bool passed, string expected, string actual, string tolerance)
            : base(testName)
        {
            this.m_passed = passed;
            this.m_expected = expected;
            this.m_actual = actual;
            // A null tolerance is stored as empty text, so the summary and report show nothing
            // rather than null.
            this.m_tolerance = tolerance ?? "";
        }

        public override bool IsBranch
        {
            get { return false; }
        }

        public override bool IsLeaf
        {
            get { return true; }
        }

        public override int PassedTestCount
        {
            get
            {
                // A leaf counts as exactly one test, either passed or failed.
                return (m_passed) ? 1 : 0;
            }
        }

        public override int FailedTestCount
        {
            get
            {
                return (m_passed) ? 0 : 1;
            }
        }


        protected override void RemoveChild(IsmTestResult child)
        {
            //Do nothing, leaf has no children.
        }

        public override void RemovePassedTests()
        {
            //No children to remove
        }

        public override void RemoveTests(Regex pathRegex, Regex comparisonRegex, Regex expectedRegex, Regex actualRegex)
        {
            //No children to remove
        }



        /// <summary>
        /// Callers must check for null here, as AppendToXmlReport does.
        /// </summary>
        public override List<IsmTestResult> Children
        {
            get { return null; }
        }

        public override string Expected
        {
            get { return m_expected; }
        }

        public override string Actual
        {
            get { return m_actual; }
        }

        public override string Tolerance
        {
            get { return m_tolerance; }
        }


    }


    /// <summary>
    /// Groups child results. Its counts and pass state come only from its descendants, and it is
    /// the only node type that links, unlinks and prunes children.
    /// </summary>
    public sealed class IsmTestResultBranch : IsmTestResult
    {
        /// <summary>
        /// Only this list holds a branch's children; insertion order is kept and shows in the
        /// reports.
        /// </summary>
        List<IsmTestResult> m_children;


        public IsmTestResultBranch(string testName)
            : base(testName)
        {
            // Starts empty, so a new branch is neither Passed nor Failed until results are added.
            m_children = new List<IsmTestResult>();
        }

        public override bool IsBranch
        {
            get { return true; }
        }

        public override bool IsLeaf
        {
            get { return false; }
        }

        public override int PassedTestCount
        {
            get 
            {
                // Recomputed on every read by summing the whole subtree, with no caching. A branch
                // holding a passed leaf and a sub-branch with one passed and one failed leaf gives
                // 2 here.
                int passedTestCount = 0;
                foreach (IsmTestResult child in m_children)
                {
                    passedTestCount += child.PassedTestCount;
                }
                return passedTestCount;
            }
        }

        public override int FailedTestCount
        {
            get 
            {
                // Same walk as PassedTestCount; for the example above this gives 1.
                int failedTestCount = 0;
                foreach (IsmTestResult child in m_children)
                {
                    failedTestCount += child.FailedTestCount;
                }
                return failedTestCount;
            }
        }

        protected override void RemoveChild(IsmTestResult child)
        {
            // Removes the child from the list, then clears its parent link so its Path and Remove
            // no longer refer to this branch.
            m_children.Remove(child);
            child.SetParent(null);
        }

        public override void RemovePassedTests()    
        {
            // Walks backward so that removing index ii does not shift entries that have not been
            // visited yet.
            for (int ii = m_children.Count - 1; ii >= 0; ii--)
            {                
                IsmTestResult currentChild = m_children[ii];
                // A passed child is removed with its whole subtree. Failing and empty children
                // stay.
                if (currentChild.Passed)
                {
                    this.RemoveChild(currentChild);                               
                }
            }

            // Recurses only into the survivors. A child branch that becomes empty during its own
            // pruning stays in place, because the check above ran before its pruning.
            foreach (IsmTestResult child in m_children)
            {
                child.RemovePassedTests();
            }
        }

        public override void RemoveTests(Regex pathRegex, Regex comparisonRegex, Regex expectedRegex, Regex actualRegex)
        {
            // Walks backward for the same reason as RemovePassedTests.
            for (int ii = m_children.Count - 1; ii >= 0; ii--)
            {
                IsmTestResult currentChild = m_children[ii];
                // Path is the full path from the topmost ancestor, not relative to the node this
                // was called on, so anchored path patterns must start at the top name. The node
                // itself is never tested, only its descendants. Null Expected or Actual text is
                // matched as empty.
                bool isMatch = pathRegex.IsMatch(currentChild.Path) &&
                               comparisonRegex.IsMatch(currentChild.Comparison) &&
                               expectedRegex.IsMatch(currentChild.Expected ?? "") &&
                               actualRegex.IsMatch(currentChild.Actual ?? "");
                // A child is removed only when all four filters match.
                if (isMatch)
                {
                    this.RemoveChild(currentChild);
                }
            }

            // Recurses only into children that were kept, since removed subtrees are already gone.
            foreach (IsmTestResult child in m_children)
            {
                child.RemoveTests(pathRegex, comparisonRegex, expectedRegex, actualRegex);
            }
        }

        public override List<IsmTestResult> Children
        {
            // Returns a copy, so adding to or removing from the returned list does not change the
            // tree; use AddTestResult or Remove instead.
            get { return new List<IsmTestResult>(m_children); }
        }


        public void AddTestResult(IsmTestResult testResult)
        {
            // A null result is ignored. The parent link is set so that Path, Remove and pruning
            // work on the added node.
            if (testResult != null)
            {
                m_children.Add(testResult);
                testResult.SetParent(this);
            }
        }

        /// <summary>
        /// Creates, attaches and returns a new empty branch, so the caller can keep filling it.
        /// </summary>
        public IsmTestResultBranch AddTestResultBranch(string branchName)
        {
            IsmTestResultBranch branch = new IsmTestResultBranch(branchName);
            this.AddTestResult(branch);
            return branch;
        }

        public IsmTestResultLeaf AddTestResultLeaf(string leafName, bool passed, string expected, string actual)
        {
            // Uses the overload that leaves tolerance as empty text.
            IsmTestResultLeaf leaf = new IsmTestResultLeaf(leafName, passed, expected, actual);
            this.AddTestResult(leaf);
            return leaf;
        }

        public IsmTestResultLeaf AddTestResultLeaf(string leafName, bool passed, string expected, string actual, string tolerance)
        {
            // A null tolerance is turned into empty text by the leaf constructor.
            IsmTestResultLeaf leaf = new IsmTestResultLeaf(leafName, passed, expected, actual, tolerance);
            this.AddTestResult(leaf);
            return leaf;
        }
    }

}
