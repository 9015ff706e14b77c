/*
 * Collects the accounting values for printing one print definition and writes them as XML. The
 * values cover result, units, form and print size, scale, origin, source file and model, and
 * start, end and elapsed time. Callers fill them through plain properties, which store what they
 * are given without checks or derived values, and then call Serialize with the target element.
 * Serialize passes each value, with its element name from PropertyName, to
 * XmlServices.CreateElement in a fixed order.
 */
using System;
using Bentley.Exceptions;
using System.Xml;
namespace Bentley.Print
{
    public sealed class PrintDefinitionAccountingData
    {
        /// <summary>
        /// All fields start at their defaults (false, zero, null, DateTime.MinValue and
        /// TimeSpan.Zero), and Serialize writes them even when they were never set.
        /// </summary>
        bool m_isSuccess, m_isMillimeters;

        string m_printDefinitionName;

        string m_formName;

        /// <summary>
        /// These are plain values with no range checks, so a negative or NaN size is stored and
        /// written as given.
        /// </summary>
        double m_formSizeX, m_formSizeY, m_printScaleMU, m_printScalePU, m_printSizeX, m_printSizeY, m_printOriginX, m_printOriginY;

        string m_sourceFile;

        string m_sourceModel;

        /// <summary>
        /// ElapsedTime is stored separately and never computed from StartTime and EndTime, so the
        /// caller must set all three for them to agree.
        /// </summary>
        DateTime m_startTime;
        DateTime m_endTime;
        TimeSpan m_elapsedTime;

        /// <summary>
        /// Element names used by Serialize. They are public static fields, not constants, so
        /// assigning one changes the element name for every later Serialize call on every instance.
        /// </summary>
        public class PropertyName
        {
	        public static string IsSuccess = ("IsSuccess");
	        public static string IsMillimeters = ("IsMillimeters");
	        public static string PrintDefinitionName = ("PrintDefinitionName");
	        public static string FormName = ("FormName");
	        public static string FormSizeX = ("FormSizeX");
	        public static string FormSizeY = ("FormSizeY");
	        public static string PrintScaleMU = ("PrintScaleMU");
	        public static string PrintScalePU = ("PrintScalePU");
	        public static string PrintSizeX = ("PrintSizeX");
	        public static string PrintSizeY = ("PrintSizeY");
	        public static string PrintOriginX = ("PrintOriginX");
	        public static string PrintOriginY = ("PrintOriginY");
	        public static string SourceFile = ("SourceFile");
	        public static string SourceModel = ("SourceModel");
	        public static string StartTime = ("StartTime");
	        public static string EndTime = ("EndTime");
	        public static string ElapsedTime = ("ElapsedTime");
        }

        /// <summary>
        /// Makes sixteen CreateElement calls on xmlElement, one per value. The value set through
        /// FormName, held in m_printDefinitionName, is not written.
        /// </summary>
        public void Serialize (XmlElement xmlElement)
        {
	        // m_formName is the field behind the PrintDefinitionName property, so this element
	        // carries whatever was assigned to PrintDefinitionName.
	        string printDefinitionName = m_formName;
	        
	        XmlServices.CreateElement(xmlElement, PrintDefinitionAccountingData.PropertyName.PrintDefinitionName, printDefinitionName);
	        
	        //
	        //  Show result.
	        //
	        bool success = m_isSuccess;
	        XmlServices.CreateElement(xmlElement, PrintDefinitionAccountingData.PropertyName.IsSuccess, success);
	        
	        bool isMillimeters = m_isMillimeters;
	        
	        XmlServices.CreateElement(xmlElement, PrintDefinitionAccountingData.PropertyName.IsMillimeters, isMillimeters);
	        
	        double formSizeX = m_formSizeX;
	        
	        XmlServices.CreateElement(xmlElement, PrintDefinitionAccountingData.PropertyName.FormSizeX, formSizeX);
	        
	        double formSizeY = m_formSizeY;
	        
	        XmlServices.CreateElement(xmlElement, PrintDefinitionAccountingData.PropertyName.FormSizeY, formSizeY);
	        
	        double printScaleMU = m_printScaleMU;
	        
	        XmlServices.CreateElement(xmlElement, PrintDefinitionAccountingData.PropertyName.PrintScaleMU, printScaleMU);
	        
	        double printScalePU = m_printScalePU;
	        
	        XmlServices.CreateElement(xmlElement, PrintDefinitionAccountingData.PropertyName.PrintScalePU, printScalePU);
	        
	        double printSizeX = m_printSizeX;
	        
	        XmlServices.CreateElement(xmlElement, PrintDefinitionAccountingData.PropertyName.PrintSizeX, printSizeX);
	        
	        double printSizeY = m_printSizeY;
	        
	        XmlServices.CreateElement(xmlElement, PrintDefinitionAccountingData.PropertyName.PrintSizeY, printSizeY);
	        
	        double printOriginX = m_printOriginX;
	        
	        XmlServices.CreateElement(xmlElement, PrintDefinitionAccountingData.PropertyName.PrintOriginX, printOriginX);
	        
	        double printOriginY = m_printOriginY;
	        
	        XmlServices.CreateElement(xmlElement, PrintDefinitionAccountingData.PropertyName.PrintOriginY, printOriginY);
	        
	        string sourceFile = m_sourceFile;
	        
	        // A null SourceFile or SourceModel is passed to CreateElement unchanged.
	        XmlServices.CreateElement(xmlElement, PrintDefinitionAccountingData.PropertyName.SourceFile, sourceFile);
	        
	        string sourceModel = m_sourceModel;
	        
	        XmlServices.CreateElement(xmlElement, PrintDefinitionAccountingData.PropertyName.SourceModel, sourceModel);
	        
	        // Times are written as stored, so an unset StartTime or EndTime goes out as
	        // DateTime.MinValue.
	        DateTime startTime = m_startTime;
	        XmlServices.CreateElement(xmlElement, PrintDefinitionAccountingData.PropertyName.StartTime, startTime);
	        
	        DateTime endTime = m_endTime;
	        XmlServices.CreateElement(xmlElement, PrintDefinitionAccountingData.PropertyName.EndTime, endTime);
	        
	        TimeSpan elapsedTime = m_elapsedTime;
	        XmlServices.CreateElement(xmlElement, PrintDefinitionAccountingData.PropertyName.ElapsedTime, elapsedTime);
        }

        public bool IsSuccess
        {
	        get
	        { return m_isSuccess; }
	        set
	        { m_isSuccess = value; }
        }
        public bool IsMillimeters
        {
	        get
	        { return m_isMillimeters; }
	        set
	        { m_isMillimeters = value; }
        }
        /// <summary>
        /// Backed by m_formName, the field Serialize writes under the PrintDefinitionName element.
        /// </summary>
        public string PrintDefinitionName
        {
	        get
	        { return m_formName; }
	        set
	        { m_formName = value; }
        }
        /// <summary>
        /// Backed by m_printDefinitionName, which Serialize never writes, so a FormName value stays
        /// in memory only.
        /// </summary>
        public string FormName
        {
	        get
	        { return m_printDefinitionName; }
	        set
	        { m_printDefinitionName = value; }
        }
        public double FormSizeX
        {
	        get
	        { return m_formSizeX; }
	        set
	        { m_formSizeX = value; }
        }
        public double FormSizeY
        {
	        get
	        { return m_formSizeY; }
	        // @value is the same value keyword as in the other setters.
	        set
	        { m_formSizeY = @value; }
        }
        public double PrintScaleMU
        {
	        get
	        { return m_printScaleMU; }
	        set
	        { m_printScaleMU = value; }
        }
        public double PrintScalePU
        {
	        get
	        { return m_printScalePU; }
	        set
	        { m_printScalePU = value; }
        }
        public double PrintSizeX
        {
	        get
	        { return m_printSizeX; }
	        set
	        { m_printSizeX = value; }
        }
        public double PrintSizeY
        {
	        get
	        { return m_printSizeY; }
	        set
	        { m_printSizeY = value; }
        }
        public double PrintOriginX
        {
	        get
	        { return m_printOriginX; }
	        set
	        { m_printOriginX = value; }
        }
        public double PrintOriginY
        {
	        get
	        { return m_printOriginY; }
	        set
	        { m_printOriginY = value; }
        }
        public string SourceFile
        {
	        get
	        { return m_sourceFile; }
	        set
	        { m_sourceFile = value; }
        }
        public string SourceModel
        {
	        get
	        { return m_sourceModel; }
	        set
	        { m_sourceModel = value; }
        }
        public DateTime StartTime
        {
	        get
	        { return m_startTime; }
	        set
	        { m_startTime = value; }
        }
        public DateTime EndTime
        {
	        get
	        { return m_endTime; }
	        set
	        { m_endTime = value; }
        }
        public TimeSpan ElapsedTime
        {
	        get
	        { return m_elapsedTime; }
	        set
	        { m_elapsedTime = value; }
        }
    }
}
