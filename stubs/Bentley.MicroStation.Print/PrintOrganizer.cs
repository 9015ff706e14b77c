// Stands in for the CAD host's print organizer API (print sets, their folders and print definitions). The stand-in host
// runs no print organizer: PrintManagerProxy.GetLocalPrintManager answers none, and callers take their "no print set" path.
using System;
using Bentley.Print;

namespace Bentley.MicroStation.Print
    {
    public interface IPrintSetItem
        {
        Guid Key { get; }
        string Name { get; set; }
        IFolder ParentFolder { get; }
        IPrintSet PrintSet { get; }
        string GetFullName (string separator);
        }

    public interface IFolder : IPrintSetItem
        {
        /// <summary>The folder's items (the markup manager, 166, adds print definitions and folders).</summary>
        PrintSetItemList Items { get; }
        }

    public interface IPrintDefinition : IPrintSetItem { }

    public interface ICadPrintDefinition : IPrintDefinition
        {
        FileSpec SourceFspec { get; }
        string MasterModelName { get; }
        }

    public interface IPrintSet : IFolder
        {
        new IFolder Items { get; }
        bool ReadPrintSetFile (FileSpec file);
        // What the markup manager (166) calls to publish markups as a PDF.
        event OperationStatusDelegate OnStatus;
        bool UseWorkerMicroStation { get; set; }
        bool InitializeFromPrinter (IPrinter printer);
        IFolder CreateFolder (string name);
        IPrintDefinition[] CreatePrintDefinitions (FileSpec source, IPrintStyle printStyle);
        bool Publish (Bentley.MicroStation.PrintAPI.PublishingParams parameters);
        void Cancel ();
        void Close ();
        }

    public interface IPrintManager
        {
        IPrintSet CreatePrintSet ();
        IPrinter CreatePrinter ();
        IPrintStyle CreatePrintStyle ();
        }

    public static class PrintManagerProxy
        {
        /// <summary>The print organizer of this session: none runs in the stand-in host.</summary>
        public static IPrintManager GetLocalPrintManager () { return null; }
        }

    public static class PrintUtilities
        {
        /// <summary>The print definition of that key among a folder's items (none without a print organizer).</summary>
        public static IPrintDefinition GetItemFromFolderByGuid (IFolder folder, string guid) { return null; }
        }
    }
