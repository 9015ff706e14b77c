namespace Bentley.ModelingFramework.MicrostationTools
{
    /// <summary>
    /// Raised when a design file is created; the constructor is protected internal, so only this
    /// assembly or a derived class can build one.
    /// </summary>
    public class NewDesignFileEvent : MicrostationEvents
    {
        private string m_fileName;
        private WhenCode m_whenCode;

        protected internal NewDesignFileEvent(string fileName, WhenCode whenCode)
        {
            this.m_fileName = fileName;
            this.m_whenCode = whenCode;
        }

        /// <summary>
        /// The full name of the file. Depending on the usage this may be a native Windows path or an optimized path.
        /// </summary>
        public string FileName { get { return m_fileName; } }

        /// <summary>
        /// Specify when the event occurs.
        /// </summary>
        public WhenCode When { get { return m_whenCode; } }

        /// <summary>
        /// Code 1 sets this event apart from the base code 0, so it has to stay unique among the
        /// event classes.
        /// </summary>
        public override int EventCode { get { return 001; } }
    }
}
