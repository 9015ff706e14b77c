// Stands in for the CAD host's print organizer API (print sets, their folders and print definitions). The stand-in host
// runs no print organizer: PrintManagerProxy.GetLocalPrintManager answers none, and callers take their "no print set" path.
using System;
using Bentley.Print;

namespace Bentley.MicroStation.Print
    {
    public interface IPrintSetItem
        {
        Guid Key { get; }
        string Name { get; }
        IFolder ParentFolder { get; }
        IPrintSet PrintSet { get; }
        string GetFullName (string separator);
        }

    public interface IFolder : IPrintSetItem { }

    public interface IPrintDefinition : IPrintSetItem { }

    public interface ICadPrintDefinition : IPrintDefinition
        {
        FileSpec SourceFspec { get; }
        string MasterModelName { get; }
        }

    public interface IPrintSet : IFolder
        {
        IFolder Items { get; }
        bool ReadPrintSetFile (FileSpec file);
        }

    public interface IPrintManager
        {
        IPrintSet CreatePrintSet ();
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
