using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;

using Bentley.MstnPlatformNET;
using Bentley.ECObjects.Instance;

using Bentley.Ustn;
using Bentley.Ustn.Element;

using Bentley.Logging;

using Bentley.ClashDetection.Utilities;
using Bentley.ClashDetection.Internal;

namespace Bentley.ClashDetection
{   
//! \brief Delegate that handles a clash detected natively by the engine.
//! \param engine Reference to the engine
//! \param clash Information about the clash
unsafe internal delegate void NativeClashDelegate(NativeDetectionEngine* engine, ClashInfo* clash);

//! \brief Delegate that handles a filter that detected an error natively by the engine.
//! \param engine Reference to the engine
//! \param path1 First element for which the filter detected an error
//! \param path2 Second element for which the filter detected an error
internal unsafe delegate void NativeErrorDelegate(NativeDetectionEngine*engine, DisplayPath* path1, DisplayPath* path2);

//! \brief Delegate that periodically allows the managed wrapper to do something if the native engine is busy.
//! \param engine Reference to the engine
//! \return true if the engine should continue, false if it should stop execution
[return: MarshalAs(UnmanagedType.U1)]
unsafe internal delegate bool NativeUpdateDelegate(NativeDetectionEngine* engine);

//! \brief Delegate that handles the clearance callback from detection engine.
//! \details clearence value is filled by Delgate's native caller with the bounding box diagonal distance in UOR.
//! \param engine Reference to the engine
//! \param uors new clearence value in UOR
//! \param elemRef Reference to the ustn element being checked by filter
//! \param modelRef Reference to the ustn model containing elemRef Element
unsafe internal delegate void NativeClearanceDelegate(NativeDetectionEngine* engine, double* uors, IElementRef* elemRef, DgnModelRef* modelRef);


//----------------------------------------------------------------------------+
//! \brief The ClashDetection Engine wrapper.                               
//----------------------------------------------------------------------------+
public sealed partial class DetectionEngine
{   
    #region Private members
    
    /// <summary>
    /// The job is fixed at construction; rule sets are read from it once in InitializeRuleSets, so
    /// changing the job's rules later has no effect on this engine.
    /// </summary>
    private readonly InterferenceJob    m_job;
    /// <summary>
    /// Starts as NotStarted; OnProgress only raises Progress while this is Success, and any other
    /// value makes the native update callback return false and stop the run.
    /// </summary>
    private EngineStatus                m_status;
    /// <summary>
    /// One instance is reused for every progress event; OnProgress clears Cancel before each raise
    /// so a handler sees a fresh request every time.
    /// </summary>
    private CancelEventArgs             m_progressArg;
    private readonly Stopwatch          m_elapsedWatch = new Stopwatch();
    private readonly Stopwatch          m_identificationWatch = new Stopwatch();
    private readonly Statistic          m_preSuppressionStat = new Statistic();
    private readonly Statistic          m_postSuppressionStat = new Statistic();
    /// <summary>
    /// Highest value seen from getMemInUse during update callbacks; it only grows and is logged in
    /// kilobytes at job end.
    /// </summary>
    private uint                        m_nativePeakMemory;
    private RuleSetHandle               m_ruleSetSetupFiltersBeforeDetection;
    private RuleSetHandle               m_ruleSetSuppressBeforeDetection;
    private RuleSetHandle               m_ruleSetSuppressAfterDetection;
    private bool                        m_ruleValidationSuccessful;
    private bool                        m_hasRuleExecutionErrors;
    
    private InterferenceResultCollection m_interferences;
    private InterferenceResultCollection m_failures;
    private InterferenceResult[] m_previousInterferences;
    
    private uint m_needReview;
    private uint m_suppressed;
    
    private unsafe NativeDetectionEngine* m_engine;
    /// <summary>
    /// The delegates are kept in fields so they stay reachable while native code holds function
    /// pointers to them; a delegate collected mid-run would leave native code calling freed thunks.
    /// </summary>
    private NativeClashDelegate m_clashDelegate;
    private NativeErrorDelegate m_errorDelegate;
    private NativeUpdateDelegate m_updateDelegate;
    private NativeClearanceDelegate m_clearanceDelegate;

    private unsafe Viewport* m_viewport;
    private string m_fileName;
    private string m_modelName;

    private unsafe DgnModelRef* m_rootModel;
    private readonly ILogger m_logger;
    
    #endregion
    
    #region Setup and cleanup

        //----------------------------------------------------------------------------+
        //! \brief Initializes the rule sets. Validates the rule set and extracts various rule set by purpose.
        //----------------------------------------------------------------------------+
        private void InitializeRuleSets()
        {
	        RuleSetHandle ruleSetHandle = m_job.GetRuleSet();

	        if (ruleSetHandle == null)
	        {
		        // No rule set means there is nothing to validate, so the job counts as valid and
		        // all three purpose-specific rule sets stay null.
		        m_ruleValidationSuccessful = true;
		        return;
	        }

	        // Validation failure does not stop extraction; the purpose-filtered sets are still
	        // built and the caller decides from RuleValidationSuccessful whether to run.
	        m_ruleValidationSuccessful = ruleSetHandle.Validate();
	
	        // These rules are enforced before any clash detection logic.
	        m_ruleSetSuppressBeforeDetection = ruleSetHandle.FilterByPurpose(RulePurpose.SuppressBeforeDetection);
	        m_ruleSetSuppressAfterDetection = ruleSetHandle.FilterByPurpose(RulePurpose.SuppressAfterDetection);
            m_ruleSetSetupFiltersBeforeDetection = ruleSetHandle.FilterByPurpose(RulePurpose.SetupFiltersBeforeDetection);
        }

        //----------------------------------------------------------------------------+
        //! \brief Constructs a new DetectionEngine with the specified InterferenceJob.
        //----------------------------------------------------------------------------+
        public unsafe DetectionEngine(InterferenceJob job)
        {
            m_job = job;
            m_status = EngineStatus.NotStarted;
            m_progressArg = new CancelEventArgs();
            m_needReview = 0;
            m_suppressed = 0;
            m_clashDelegate = NativeClashCallback;
            m_errorDelegate = NativeErrorCallback;
            m_updateDelegate = NativeUpdateCallback;
            m_clearanceDelegate = NativeClearanceCallback;
            // Callbacks must be assigned before any native engine exists, since native code
            // receives these delegates when it is created.
            m_logger = LoggerRegistry.CreateLogger("ustation.ClashDetection.DetectionEngine");
            m_interferences = null;
            m_failures = null;
            // The shared rule-subject cache is cleared per engine so values from a previous job
            // are not reused by this job's rules.
            InterferenceRuleSubject.ClearCache();
            InitializeRuleSets();
        }
        //----------------------------------------------------------------------------+
        //! \brief Destroys the reports and the native engine.
        //----------------------------------------------------------------------------+
        private unsafe void CleanupAfterRun()
        {
            // Results from the prior run may still hold instance handles; clearing ReferenceObject
            // on each releases them even if the collections lost track of them.
            InterferenceResult[] results = m_previousInterferences;
            
            // We may have lost our instance handle reference in the result so cleanup all instance handles
            if(null != results)
            {
                for (int resultIndex = 0; resultIndex < results.Length; resultIndex++)
                {
                    results[resultIndex].ReferenceObject = null;
                }
            }

            m_interferences = null;
            m_failures = null;
            m_previousInterferences = null;

            m_rootModel = null;

            m_modelName = null;
            m_fileName = null;

            // The native engine is destroyed last, after managed references into its data are
            // dropped, and the field is nulled so later filter calls and PercentComplete see no
            // engine.
            NativeDetectionEngine* engine = m_engine;
            if ( engine != null )
                NativeDetectionEngine.destroy(engine);
            
            m_engine = null;
        }

        //----------------------------------------------------------------------------+
        //! \brief Logs information about the job before it is processed.
        //----------------------------------------------------------------------------+
        private unsafe void LogJobStart()
        {
            if ( m_logger.isSeverityEnabled(SEVERITY.LOG_INFO) )
            {
                m_logger.info(Utility.GetLocalizedString("Log_EngineStartProcessing"), m_job.Name, m_fileName, m_modelName);
                // maxAddressSpace is in bytes; shifting by 20 logs it in megabytes, for example
                // 2147483648 becomes 2048.
                m_logger.info(Utility.GetLocalizedString("Log_MemoryLimit", m_engine->maxAddressSpace >> 20));

                // The job's text form may span lines; each non-empty line is logged separately,
                // and CR/LF pairs yield no empty entries.
                foreach (string s in m_job.ToString().Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    m_logger.info(s);
                }
            }
        }

        //----------------------------------------------------------------------------+
        //! \brief Logs information about the processed job.
        //----------------------------------------------------------------------------+
        private unsafe void LogJobEnd(InterferenceReport report, TimeSpan processTime)
        {
            if (m_logger.isSeverityEnabled(SEVERITY.LOG_INFO))
            {
                // Needs m_failures and m_engine still set, so this must run before
                // CleanupAfterRun. Peak memory is shifted by 10 to log kilobytes, and both
                // statistics are divided by 10000 per millisecond, matching ticks of 100 ns.
                m_logger.info(Utility.GetLocalizedString("Log_EngineComplete"), 
                    m_job.Name, m_fileName, m_modelName, ((EngineStatus) m_status).ToString(),
                    report.Interferences.Count, m_failures.Count, m_suppressed, m_needReview,
                    m_identificationWatch.Elapsed.TotalSeconds, processTime.TotalSeconds, m_elapsedWatch.Elapsed.TotalSeconds,
                    m_engine->cpuTime, m_engine->elapsedTime, m_nativePeakMemory >> 10,
                    m_preSuppressionStat.ToString(10000, Utility.GetLocalizedString("Text_MilliSecondAbbreviation")),
                    m_postSuppressionStat.ToString(10000, Utility.GetLocalizedString("Text_MilliSecondAbbreviation")));
            }
        }

    #endregion

    #region Callbacks from managed code

        //----------------------------------------------------------------------------+
        //! \brief Handles a progress update from the native engine calling back. 
        //! \returns false if the engine should abort
        //----------------------------------------------------------------------------+
        private unsafe EngineStatus OnProgress()
        {
            // Protect against consuming too much of the Address space before destroying MicroStation
            if (!MemoryUtility.IsAddressSpaceAvailable(ConfigHelper.AddressSpaceBuffer) || !MemoryUtility.IsMemoryAvailable(ConfigHelper.AddressSpaceBuffer >> 20))
                m_status = EngineStatus.OutOfMemory;
            
            // Leave as quickly as possible if an error occured
            if (EngineStatus.Success != m_status)
                return m_status;

            // Clear any previous requests for a cancel.
            if (m_progressArg.Cancel)
                m_progressArg.Cancel = false;

            // Raise the progress event in order to allow custom code to respond
            // to our progress.
            CancelEventHandler handler = Progress;
            // Copying the event to a local first keeps a handler removed on another thread from
            // causing a null call between the check and the raise.
            if (handler != null)
                handler(this, m_progressArg);

            // A handler that sets Cancel turns the run into Aborted, which every later OnProgress
            // call then returns at once.
            if (m_progressArg.Cancel)
                m_status = EngineStatus.Aborted;
            
            // Return the possibly updated status. This may have been changed by the callback.
            return m_status;
        }

        //----------------------------------------------------------------------------+
        //! \brief Handles a progress update from the native engine calling back.
        //! \return false if the engine should abort
        //----------------------------------------------------------------------------+
        unsafe private bool NativeUpdateCallback(NativeDetectionEngine* engine)
        {
            // Memory is sampled on each update tick, so the peak is only as fine as the tick rate
            // of the native engine.
            uint nativeMem = NativeDetectionEngine.getMemInUse(m_engine, true);
            if (nativeMem > m_nativePeakMemory)
                m_nativePeakMemory = nativeMem;
            // Any status other than Success, including OutOfMemory set by the address space check,
            // tells the native engine to stop.
            return EngineStatus.Success == OnProgress();
        }

        //----------------------------------------------------------------------------+
        //! \brief Handles delegate to call back to set clearance
        //----------------------------------------------------------------------------+
        unsafe private void NativeClearanceCallback(NativeDetectionEngine* engine, double* uors, IElementRef* elemRef, DgnModelRef* modelRef)
        {
            // The native caller has already written the bounding box diagonal into uors; this may
            // replace it with the value from the job's element clearance property.
            ClearanceCalculator.SetElementClearance(uors, m_job.ElementClearanceProperty, elemRef, modelRef);
        }

    #endregion

    #region Processing

        //----------------------------------------------------------------------------+
        //! \brief Processes the job in the active viewport.
        //! \param previousReport The report of the previous run, may be null.
        //! \returns The new report or null if there is no viewport.
        //----------------------------------------------------------------------------+
        public unsafe InterferenceReport Process(InterferenceReport previousReport)
        {
            Viewport* viewport = ViewportUtility.GetActiveViewport();
            if (null == viewport)
                return null;

            // Returns null without running anything when there is no active viewport, so callers
            // must handle a null report.
            return Process(previousReport, viewport, 0);
        }

        //----------------------------------------------------------------------------+
        //! \brief Processes the job without a previous report.
        //----------------------------------------------------------------------------+
        public InterferenceReport Process()
        {
            return Process((InterferenceReport)null);
        }

        //----------------------------------------------------------------------------+
        //! \brief Raised periodically while the engine is busy. Setting Cancel aborts the run.
        //----------------------------------------------------------------------------+
        public event CancelEventHandler Progress;

    #endregion

    #region Rule Sets

        //----------------------------------------------------------------------------+
        //! \brief Have the rules been deemed valid or do they need some attention
        //! \returns True if the rule is considered clean and the job may run
        //----------------------------------------------------------------------------+
        public bool           RuleValidationSuccessful
        {
            get
            {
                return m_ruleValidationSuccessful;
            }
        }

        //----------------------------------------------------------------------------+
        //! \brief Have the rules lead to errors during any of the executeRule calls
        //! \returns True if there have bene errors, false otherwise
        //----------------------------------------------------------------------------+
        public bool           RuleExecutionFailed
        {
            get
            {
                return m_hasRuleExecutionErrors;
            }
        }

        //----------------------------------------------------------------------------+
        //! \brief call before the main detection to setup filters as a rule sets
        //! \returns True if everything is OK, False if there have been errors
        //----------------------------------------------------------------------------+
        unsafe private bool SetupPreDetectionFilters()
        {
	        // DetectionEngine standalone clauses
	        ClearFilters();

	        // The pre-detection suppress filter is built only when the rule set has rules, so
	        // empty sets add no per-pair cost.
	        if (null != m_ruleSetSuppressBeforeDetection && m_ruleSetSuppressBeforeDetection.EcfRuleSet.Rules.Count > 0)
	        {
		        // The filter lives in unmanaged memory allocated here and then handed to the
		        // native engine; nothing in this method frees it.
		        PreDetectionRuleFilter* rf = (PreDetectionRuleFilter*)Marshal.AllocHGlobal(sizeof(PreDetectionRuleFilter));
                
                PreDetectionRuleFilter* f = PreDetectionRuleFilter.setup(rf, this, m_ruleSetSuppressBeforeDetection, m_rootModel);
		        // If no native engine exists yet, AddContainerPairFilter drops the filter without
		        // error.
		        AddContainerPairFilter((ContainerPairFilter*)f);
            }
	        

	        if (null != m_ruleSetSetupFiltersBeforeDetection && m_ruleSetSetupFiltersBeforeDetection.EcfRuleSet.Rules.Count > 0)
	        {
		        InterferenceRuleSubject subject = new InterferenceRuleSubject(this);
                // Setup rules install filters through the subject; a false result is reported to
                // the caller but filters already added stay installed.
                return true == m_ruleSetSetupFiltersBeforeDetection.Execute(subject);
	        }

	        return true;
        }
        //----------------------------------------------------------------------------+
        //! \brief Adds an element filter to the native engine for origin filtering. 
        //----------------------------------------------------------------------------+
        public unsafe void AddContainerFilter(ContainerFilter* filter)
        {
            NativeDetectionEngine* engine = m_engine;
            if (null != engine)
                NativeDetectionEngine.addFilter(engine, filter);
        }


        //----------------------------------------------------------------------------+
        //! \brief Adds an element filter to the native engine for destination filtering. 
        //----------------------------------------------------------------------------+
        public unsafe void AddComponentFilter(ComponentFilter* filter)
        {
            NativeDetectionEngine* engine = m_engine;
            if (null != engine)
                NativeDetectionEngine.addFilter(engine, filter);
        }


        //----------------------------------------------------------------------------+
        //! \brief Adds a pair filter to the native engine for origin and destination filtering.
        //----------------------------------------------------------------------------+
        public unsafe void AddContainerPairFilter(ContainerPairFilter* filter)
        {
            NativeDetectionEngine* engine = m_engine;
            if (null != engine)
                NativeDetectionEngine.addFilter(engine, filter);
        }

        //----------------------------------------------------------------------------+
        //! \brief Adds a pair filter to the native engine for origin and destination filtering.
        //----------------------------------------------------------------------------+
        public unsafe void AddComponentPairFilter(ComponentPairFilter* filter)
        {
            NativeDetectionEngine* engine = m_engine;
            if (null != engine)
                NativeDetectionEngine.addFilter(engine, filter);
        }

        //----------------------------------------------------------------------------+
        //! \brief Removes any installed element filters from the clash engine.
        //----------------------------------------------------------------------------+
        internal unsafe void ClearFilters()
        {
            NativeDetectionEngine* engine = m_engine;
            if (null != engine)
                NativeDetectionEngine.clearAllFilters(engine);
        }

    #endregion

    #region Properties
        //----------------------------------------------------------------------------+
        //! \brief Gets the number of interferences identified and suppressed.
        //----------------------------------------------------------------------------+
        public uint Interferences
        {
            get
            {
                // Throws if read before a run has filled m_interferences, since the collection is
                // null after construction and after cleanup.
                return (uint)m_interferences.Count;
            }
        }

        //----------------------------------------------------------------------------+
        //! \brief Gets the number of interferences identified that need review.
        //----------------------------------------------------------------------------+
        public uint InterferencesNeedingReview
        {
            get
            {
                return m_needReview;
            }
        }

        //----------------------------------------------------------------------------+
        //! \brief Gets the number of suppressed interferences.
        //! \remarks This value does not include the number of interference which are just automatically accepted
        ///          to be excluded from the interference report.
        //----------------------------------------------------------------------------+
        public uint InterferenceSuppressed
        {
            get
            { 
                return m_suppressed;
            }
        }

        //----------------------------------------------------------------------------+
        //! \brief Gets the total time for Detection Engine processing.
        //----------------------------------------------------------------------------+
        public TimeSpan ElapsedTime
        {
            get
            {
                return m_elapsedWatch.Elapsed;
            }
        }

        //----------------------------------------------------------------------------+
        //! \brief Gets the process time which is ElapsedTime without IdentificationTime.
        //----------------------------------------------------------------------------+
        public TimeSpan ProcessTime
        {
            get
            {
                // Can go negative if identification time is measured over a span not inside the
                // elapsed stopwatch.
                return TimeSpan.FromMilliseconds( m_elapsedWatch.Elapsed.TotalMilliseconds - m_identificationWatch.Elapsed.TotalMilliseconds );
            }
        }

        //----------------------------------------------------------------------------+
        //! \brief Gets the percent complete.
        //----------------------------------------------------------------------------+
        public unsafe float PercentComplete
        {
            get
            {
                NativeDetectionEngine* engine = m_engine;
                if ( null == engine )
                    return 0.0f;
                
                // Reads live from the native engine; returns 0 before creation and after cleanup.
                return engine->percentComplete;
            }
        }
    #endregion
    }
} // namespace Bentley.ClashDetection
