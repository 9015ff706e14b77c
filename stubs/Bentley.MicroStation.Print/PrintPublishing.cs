// Stands in for the members of the CAD host's print organizer API that the markup manager (166) names: a print
// operation's status reports and cancel callback. The stand-in host runs no print organizer, so none is reported.
namespace Bentley.MicroStation.Print
    {
    /// <summary>A report of a print operation's progress.</summary>
    public partial class OperationStatus
        {
        public string StatusText { get; set; }
        }

    public delegate void OperationStatusDelegate (OperationStatus status);

    public delegate void OperationCancelledDelegate ();
    }

namespace Bentley.MicroStation.PrintAPI
    {
    /// <summary>How a print set is published: to one output file, as one job or one a print definition.</summary>
    public partial class PublishingParams
        {
        public Bentley.Print.FileSpec OutputFspec { get; set; }
        public bool UseSeparateJobs { get; set; }
        }
    }

namespace Bentley.MicroStation.Print
    {
    using System.Collections.Generic;

    /// <summary>The items of a print set folder.</summary>
    public partial class PrintSetItemList : List<IPrintSetItem>
        {
        public void AddRange (IPrintDefinition[] definitions) { foreach (IPrintDefinition d in definitions) Add (d); }
        }

    /// <summary>A publishing operation's report: which print definition of how many.</summary>
    public partial class PublishingStatus : OperationStatus
        {
        public string PrintDefinitionName { get; set; }
        public int PublishIndex { get; set; }
        public int PublishCount { get; set; }
        }

    public enum PrinterDriver { }
    public enum PrintStyleType { }
    public enum PrintStyleSectionType { }
    public enum PrintDefsCreationFromModelMode { }

    /// <summary>A printer set up from a printer configuration (.pltcfg) file.</summary>
    public interface IPrinter
        {
        bool InitializeFromPrncfgFile (Bentley.Print.FileSpec file);
        PrinterDriver Driver { get; }
        string DefaultExtension { get; }
        string DefaultOutputFile { get; }
        void Release ();
        }

    public interface IPrintStyleSection { }

    /// <summary>A print style section that makes print definitions from the named models.</summary>
    public interface ICadPrintStyleSection : IPrintStyleSection
        {
        PrintDefsCreationFromModelMode PrintDefsCreationFromModelMode { get; set; }
        List<string> ModelNames { get; }
        void SetModelNamesModified ();
        }

    public interface IPrintStyle
        {
        PrintStyleType Type { get; set; }
        IPrintStyleSection AddSection (PrintStyleSectionType type);
        }
    }
