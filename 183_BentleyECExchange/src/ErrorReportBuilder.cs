/*
 * Collects errors from an exchange run, grouped per query into a source side and a target side,
 * and writes them out as an indented UTF-8 XML report. A caller opens a section with
 * StartQuerySection. Every later AddSourceErrors, AddTargetErrors, SourceFail or TargetFail call
 * lands in the most recently started section, so a section must be started before any of them is
 * called. Fail records one run-wide message that sits outside any section. HasErrors and
 * HasFailError let the caller decide whether a report is worth saving, and SaveReport writes the
 * sections in the order they were started.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Bentley.ECSystem.Operations;
using Bentley.ECObjects.Instance;
using System.Xml;

namespace Bentley.ECExchange
    {
    internal class ErrorReportBuilder
        {
        /// <summary>
        /// Holds what went wrong on one side of a query: per-instance errors keyed by ECKey, and at
        /// most one fail message, where a later SourceFail or TargetFail overwrites an earlier one.
        /// </summary>
        private class SideReport
            {
            public List<KeyValuePair<ECKey, ExecutionError>> Errors = new List<KeyValuePair<ECKey, ExecutionError>> ( );
            public string FailError = string.Empty;
            }

        private class QueryReport
            {
            public string Name = string.Empty;
            public SideReport Source = new SideReport ( );
            public SideReport Target = new SideReport ( );
            }

        private Definition m_definition;
        private List<QueryReport> m_queryReports = new List<QueryReport> ( );
        /// <summary>
        /// The section that the add and side-fail methods write into; it is null until the first
        /// StartQuerySection call and is replaced, not closed, by each later one.
        /// </summary>
        private QueryReport m_currentQueryReport;
        private ExchangeResult m_result;
        /// <summary>
        /// m_hasErrors tracks per-instance errors and m_hasFailError tracks any exception message,
        /// whether side or run-wide; the two are set independently and nothing here resets them.
        /// </summary>
        private bool m_hasErrors;
        private bool m_hasFailError;
        private string m_failError = string.Empty;

        private const string cReport = "ExchangeErrorReport";
        private const string cQueries = "Queries";
        private const string cQuery = "Query";
        private const string cSource = "Source";
        private const string cTarget = "Target";
        private const string cInstance = "Instance";
        private const string cFail = "FailError";
        private const string cError = "Error";
        private const string cDefinition = "definition";
        private const string cID = "id";
        private const string cResult = "result";
        private const string cName = "name";

        public ErrorReportBuilder ( Definition definition )
            {
            m_definition = definition;
            }

        public void StartQuerySection ( Query query )
            {
            m_currentQueryReport = new QueryReport ( );
            m_currentQueryReport.Name = query.Name;
            // A section is appended even when its query name repeats, so the same name can appear
            // in several Query elements.
            m_queryReports.Add ( m_currentQueryReport );
            }

        public void StartQuerySection ( string queryName )
            {
            m_currentQueryReport = new QueryReport ( );
            m_currentQueryReport.Name = queryName;
            m_queryReports.Add ( m_currentQueryReport );
            }

        public void AddSourceErrors ( List<KeyValuePair<ECKey, ExecutionError>> srcErrors )
            {
            m_currentQueryReport.Source.Errors.AddRange ( srcErrors );
            // An empty list adds nothing and leaves HasErrors as it was.
            if ( srcErrors.Count > 0 )
                m_hasErrors = true;
            }

        public void AddTargetErrors ( List<KeyValuePair<ECKey, ExecutionError>> trgtErrors )
            {
            m_currentQueryReport.Target.Errors.AddRange ( trgtErrors );
            if ( trgtErrors.Count > 0 )
                m_hasErrors = true;
            }

        public void SourceFail ( Exception ex )
            {
            m_currentQueryReport.Source.FailError = ex.Message;
            m_hasFailError = true;
            }

        public void TargetFail ( Exception ex )
            {
            m_currentQueryReport.Target.FailError = ex.Message;
            m_hasFailError = true;
            }

        public void Fail ( Exception ex )
            {
            m_failError = ex.Message;
            m_hasFailError = true;
            }

        public bool HasErrors
            {
            get { return m_hasErrors; }
            }

        public bool HasFailError
            {
            get { return m_hasFailError; }
            }

        public ExchangeResult Result
            {
            get { return m_result; }
            set { m_result = value; }
            }

        public void SaveReport ( string path )
            {
            // Creates or overwrites the file at path; the Close in the finally block releases the
            // file even if a write throws.
            XmlTextWriter writer = new XmlTextWriter ( path, Encoding.UTF8 );
            writer.Formatting = Formatting.Indented;
            try
                {
                writer.WriteStartDocument ( );

                writer.WriteStartElement ( cReport );
                writer.WriteAttributeString ( cDefinition, m_definition.Name );
                writer.WriteAttributeString ( cID, m_definition.Id.ToString ( ) );
                writer.WriteAttributeString ( cResult, Result.ToString ( ) );

                // The output nests ExchangeErrorReport(definition, id, result) > Queries >
                // Query(name) > Source/Target; the Queries element is left out entirely when no
                // section was started.
                if ( m_queryReports.Count > 0 )
                    {
                    writer.WriteStartElement ( cQueries );
                    foreach ( QueryReport report in m_queryReports )
                        WriteQueryReport ( report, writer );
                    writer.WriteEndElement ( ); // end of queries
                    }
                // The run-wide message is written after Queries as a direct child of the report;
                // an empty message, which is the initial value, writes nothing.
                if ( !string.IsNullOrEmpty ( m_failError ) )
                    WriteFail ( m_failError, writer );

                writer.WriteEndElement ( ); // end of report

                writer.WriteEndDocument ( );
                }
            finally
                {
                writer.Close ( );
                }
            }

        private static void WriteFail ( string error, XmlWriter writer )
            {
            writer.WriteStartElement ( cFail );
            writer.WriteValue ( error );
            writer.WriteEndElement ( );
            }

        private static void WriteError ( string error, XmlWriter writer )
            {
            writer.WriteStartElement ( cError );
            writer.WriteValue ( error );
            writer.WriteEndElement ( );
            }

        private static void WriteQueryReport ( QueryReport report, XmlWriter writer )
            {
            writer.WriteStartElement ( cQuery );
            writer.WriteAttributeString ( cName, report.Name );

            WriteSideReport ( report.Source, cSource, writer );
            WriteSideReport ( report.Target, cTarget, writer );

            writer.WriteEndElement ( ); // end of query
            }

        /// <summary>
        /// Writes the Source or Target element even when that side has no errors, so each Query
        /// always has both children. Each error becomes an Instance element holding the key's own
        /// XML followed by an Error element with the message, and the side's fail message, if any,
        /// comes last.
        /// </summary>
        private static void WriteSideReport ( SideReport report, string localName, XmlWriter writer )
            {
            writer.WriteStartElement ( localName );
            if ( report.Errors.Count > 0 )
                {
                foreach ( KeyValuePair<ECKey, ExecutionError> kvp in report.Errors )
                    {
                    writer.WriteStartElement ( cInstance );
                    kvp.Key.WriteXml ( writer );
                    WriteError ( kvp.Value.ErrorMessage, writer );
                    writer.WriteEndElement ( ); // end of instance
                    }
                }

            if ( !string.IsNullOrEmpty ( report.FailError ) )
                WriteFail ( report.FailError, writer );
            writer.WriteEndElement ( ); // end of source or target
            }
        }
    }
