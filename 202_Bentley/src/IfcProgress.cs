/*
 * Contract for progress display. Subclasses implement the staging and output, and the two public
 * report methods pass the message through IfcResource first. Callers therefore pass resource keys
 * such as "FileParsing", not display text.
 */
namespace Bentley
{
    public abstract class IfcProgress
    {
        ///<summary>
        ///Closes the progress bar
        ///</summary>
        public abstract void Close();

        public abstract void ReportProgressStage(double percent);

        public abstract void SetStage(double startPerc, double sizePerc);

        protected abstract void ReportProgressImpl(string pMessage, double percent);
        protected abstract void ReportCountImpl(string pMessage, int count);

        public void ReportProgress(string pMessage, double percent)
        {
            // A key with no resource entry is shown as "--<key>--".
            ReportProgressImpl(IfcResource.GetLocalizedString(pMessage), percent);
        }
        public void ReportCount(string pMessage, int count)
        {
            ReportCountImpl(IfcResource.GetLocalizedString(pMessage), count);
        }
    }

}
