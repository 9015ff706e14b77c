/*
 * Wraps one library test result so ZensaTia callers can read its name, path, comparison texts,
 * pass and fail counts and flags, and can prune its results. The result is a node in a tree,
 * linked through Parent and Children. Those two are wrapped anew on each read, and a null from the
 * library is passed on as null. The removal and report methods forward their arguments to the
 * library object unchanged.
 */
namespace ZensaTia
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CIIsmTestResult : ITypeCast, IIsmTestResult
    {
        /// <summary>
        /// Set only in the constructor, with no null check. Every member reads it when called, so
        /// no value is copied into this wrapper.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmTestResult mIIsmTestResult;

        public CIIsmTestResult(Bentley.Structural.Ism.Api_5_0.IIsmTestResult IIsmTestResult)
        {
            mIIsmTestResult = IIsmTestResult;
        }
        public string Name
        {
            get { return mIIsmTestResult.Name; }
        }
        public string Path
        {
            get { return mIIsmTestResult.Path; }
        }
        public string Comparison
        {
            get { return mIIsmTestResult.Comparison; }
        }
        public int PassedTestCount
        {
            get { return mIIsmTestResult.PassedTestCount; }
        }
        public int FailedTestCount
        {
            get { return mIIsmTestResult.FailedTestCount; }
        }
        /// <summary>
        /// Returns null when the library parent is null. Otherwise each read builds a new wrapper,
        /// so two reads of Parent are different objects.
        /// </summary>
        IIsmTestResult IIsmTestResult.Parent
        {
            get
            {
                if (mIIsmTestResult.Parent == null)
                {
                    return null;
                }
                return new CIIsmTestResult(mIIsmTestResult.Parent);
            }
        }
        /// <summary>
        /// The library property is read twice, once for the null test and once to wrap it. A null
        /// list gives null rather than an empty wrapper.
        /// </summary>
        IList_IIsmTestResult_ IIsmTestResult.Children
        {
            get
            {
                if (mIIsmTestResult.Children != null)
                {
                    return new CIList_IIsmTestResult_(mIIsmTestResult.Children);
                }
                return null;
            }
        }
        public bool Passed
        {
            get { return mIIsmTestResult.Passed; }
        }
        public bool Failed
        {
            get { return mIIsmTestResult.Failed; }
        }
        public string Expected
        {
            get { return mIIsmTestResult.Expected; }
        }
        public string Actual
        {
            get { return mIIsmTestResult.Actual; }
        }
        public string Tolerance
        {
            get { return mIIsmTestResult.Tolerance; }
        }
        public bool IsBranch
        {
            get { return mIIsmTestResult.IsBranch; }
        }
        public bool IsLeaf
        {
            get { return mIIsmTestResult.IsLeaf; }
        }
        public string SummaryText
        {
            get { return mIIsmTestResult.SummaryText; }
        }
        [System.Runtime.InteropServices.ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmTestResult GetInterface()
        {
            return mIIsmTestResult;
        }
        /// <summary>
        /// Remove and the pruning methods below pass their arguments through unchanged. The
        /// wildcard and regex overloads differ only in which library method receives the
        /// expressions.
        /// </summary>
        void IIsmTestResult.Remove()
        {
            mIIsmTestResult.Remove();
        }
        void IIsmTestResult.RemovePassedTests()
        {
            mIIsmTestResult.RemovePassedTests();
        }
        void IIsmTestResult.RemoveTestsViaWildCard(string pathExpression)
        {
            mIIsmTestResult.RemoveTestsViaWildCard(pathExpression);
        }
        void IIsmTestResult.RemoveTestsViaWildCard(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression)
        {
            mIIsmTestResult.RemoveTestsViaWildCard(pathExpression, comparisonExpression, expectedExpression, actualExpression);
        }
        void IIsmTestResult.RemoveTestsViaRegex(string pathExpression)
        {
            mIIsmTestResult.RemoveTestsViaRegex(pathExpression);
        }
        void IIsmTestResult.RemoveTestsViaRegex(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression)
        {
            mIIsmTestResult.RemoveTestsViaRegex(pathExpression, comparisonExpression, expectedExpression, actualExpression);
        }
        /// <summary>
        /// The XML text is built by the library and returned as is, with testName passed through.
        /// </summary>
        string IIsmTestResult.GenerateXmlReport(string testName)
        {
            return mIIsmTestResult.GenerateXmlReport(testName);
        }
        /// <summary>
        /// Returns the same object as GetInterface, typed as object for ITypeCast.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return mIIsmTestResult;
        }
    }
}
