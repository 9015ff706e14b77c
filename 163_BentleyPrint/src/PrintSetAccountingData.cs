/*
 * Collects accounting values for a whole print set, together with a list of per-definition
 * accounting records. The values cover result, job and user names, printer and driver
 * configuration, definition and copy counts, and start, end and elapsed times. Properties store
 * values as set, with no checks and nothing derived from one another. The private Serialize writes
 * the set values through XmlServices.CreateElement, adds the two counts only when they are
 * positive, and does not write the per-definition list.
 */
using System;
using System.Collections.Generic;
using Bentley.Exceptions;
using System.Xml;
namespace Bentley.Print
{
    public sealed class PrintSetAccountingData
    {
        /// <summary>
        /// Element names for Serialize; because they are static fields rather than constants,
        /// assigning one changes it for every instance.
        /// </summary>
        public class PropertyName
        {
	        public static string IsSuccess = ("IsSuccess");
	        public static string JobName = ("JobName");
	        public static string UserName = ("UserName");
	        public static string NumPrintDefinitions = ("NumPrintDefinitions");
	        public static string NumCopies = ("NumCopies");
	        public static string PrinterDriverConfiguration = ("PrinterDriverConfiguration");
	        public static string Printer = ("Printer");
	        public static string StartTime = ("StartTime");
	        public static string EndTime = ("EndTime");
	        public static string ElapsedTime = ("ElapsedTime");
            public static string Accounting = ("Accounting");
            public static string Set = ("Set");
            public static string Definitions = ("Definitions");
            public static string Definition = ("Definition");
        }

        /// <summary>
        /// Writes in a fixed order: the success flag, the four strings, the three times, then the
        /// optional counts. Null strings and unset times (DateTime.MinValue) are passed as they
        /// are.
        /// </summary>
        private void Serialize (XmlElement xmlElement)
        {
	        //
	        //  Show result.
	        //
	        bool success = m_isSuccess;
	        XmlServices.CreateElement(xmlElement, PrintSetAccountingData.PropertyName.IsSuccess, success);
	        
	        string jobName = m_jobName;
	        XmlServices.CreateElement(xmlElement, PrintSetAccountingData.PropertyName.JobName, jobName);
	        
	        string userName = m_userName;
	        XmlServices.CreateElement(xmlElement, PrintSetAccountingData.PropertyName.UserName, userName);
	        
	        string printerDriverConfiguration = m_printerDriverConfiguration;
	        XmlServices.CreateElement(xmlElement, PrintSetAccountingData.PropertyName.PrinterDriverConfiguration, printerDriverConfiguration);
	        
	        string printer = m_printer;
	        XmlServices.CreateElement(xmlElement, PrintSetAccountingData.PropertyName.Printer, printer);
	        
	        DateTime startTime = m_startTime;
	        XmlServices.CreateElement(xmlElement, PrintSetAccountingData.PropertyName.StartTime, startTime);
	        
	        DateTime endTime = m_endTime;
	        XmlServices.CreateElement(xmlElement, PrintSetAccountingData.PropertyName.EndTime, endTime);
	        
	        TimeSpan elapsedTime = m_elapsedTime;
	        XmlServices.CreateElement(xmlElement, PrintSetAccountingData.PropertyName.ElapsedTime, elapsedTime);
	        
	        int numDefs = m_numPrintDefinitions;
	        // Zero or negative counts are left out: NumCopies 3 writes a NumCopies element, while
	        // NumCopies 0, the default, writes none.
	        if (numDefs > 0)
	        {
		        int numPrintDefinitions = numDefs;
		        
		        XmlServices.CreateElement(xmlElement, PrintSetAccountingData.PropertyName.NumPrintDefinitions, numPrintDefinitions);
	        }
	        int copies = m_numCopies;
	        if (copies > 0)
	        {
		        int numCopies = copies;
		        
		        XmlServices.CreateElement(xmlElement, PrintSetAccountingData.PropertyName.NumCopies, numCopies);
	        }
        }
        public PrintSetAccountingData()
        {
            // Only the list is created here, and the setter can replace it with any list,
            // including null.
            m_printDefAcctDataList = new List<PrintDefinitionAccountingData>();
        }
        List<PrintDefinitionAccountingData> m_printDefAcctDataList;
        public List<PrintDefinitionAccountingData> PrintDefAcctDataList
        {
            get { return m_printDefAcctDataList; }
            set { m_printDefAcctDataList = value; }
        }
        bool m_isSuccess;
        public bool IsSuccess
        {
            get { return m_isSuccess; }
            set { m_isSuccess = value; }
        }

        /// <summary>
        /// Not derived from PrintDefAcctDataList.Count, so a list of two records with a count of 0
        /// still serializes no NumPrintDefinitions element.
        /// </summary>
        int m_numPrintDefinitions;
        public int NumPrintDefinitions
        {
            get { return m_numPrintDefinitions; }
            set { m_numPrintDefinitions = value; }
        }

        int m_numCopies;
        public int NumCopies
        {
            get { return m_numCopies; }
            set { m_numCopies = value; }
        }

        string m_jobName;
        public string JobName
        {
            get { return m_jobName; }
            set { m_jobName = value; }
        }

        string m_userName;
        public string UserName
        {
            get { return m_userName; }
            set { m_userName = value; }
        }

        string m_printerDriverConfiguration;
        public string PrinterDriverConfiguration
        {
            get { return m_printerDriverConfiguration; }
            set { m_printerDriverConfiguration = value; }
        }

        string m_printer;
        public string Printer
        {
            get { return m_printer; }
            set { m_printer = value; }
        }

        DateTime m_startTime;
        public DateTime StartTime
        {
            get { return m_startTime; }
            set { m_startTime = value; }
        }

        DateTime m_endTime;
        public DateTime EndTime
        {
            get { return m_endTime; }
            set { m_endTime = value; }
        }
        /// <summary>
        /// Stored separately from StartTime and EndTime and never computed from them.
        /// </summary>
        TimeSpan m_elapsedTime;
        public TimeSpan ElapsedTime
        {
            get { return m_elapsedTime; }
            set { m_elapsedTime = value; }
        }
    }
}
