// The module functions of the left-out Module1 pieces that the managed classes call, under the names they call them by
// (ath, atk, atl, atm, arj are the native thunks of _printIndented, GetNamedImageForTreeview, GetLinkNameWithContext,
// _AppendCommonErrorString and the harvest cache's start), with the C runtime start and stop of the mixed assembly.
using System;
using Bentley.DesignLinks;

internal unsafe partial class Module1 : NativeCode
{
    /// <summary>Writes each non-empty line of the text, indented.</summary>
    internal static void ath(string multiLineStr, string indent)
    {
        foreach (string line in multiLineStr.Split(Environment.NewLine.ToCharArray()))
            if (0 != string.Compare(line, string.Empty))
                Console.WriteLine("{0}{1}", indent, line);
    }

    internal static int atk(Bentley.UI.Controls.WinForms.NamedImageList imageList, Bentley.UI.Controls.WinForms.IImageHandler imageHandler, string name)
    {
        return DesignLinks.GetStockImageIndex(imageList, imageHandler, name);
    }

    internal static string atl(ILink link, ILinkTreeBranch contextParent, bool fullContext)
    {
        return Utilities.BuildLinkName(link, contextParent, fullContext);
    }

    /// <summary>Logs the localized message of the key (formatted with the name); a non-zero status makes it the error too.</summary>
    internal static void atm(ILinkFollowLog log, string strKey, string name, int status)
    {
        string logMsg = DesignLinks.GetLocalizedString(strKey);
        if (null != name)
            logMsg = string.Format(logMsg, name);
        log.AppendToLogString(logMsg);
        if (0 != status)
            log.SetErrorString(logMsg);
    }

    /// <summary>Starts the harvest cache's watch of the host (nothing to start in the stand-in host).</summary>
    internal static void arj() { }

    internal static int __crt_dll_initialize() { return 1; }
    internal static int __crt_dll_terminate() { return 1; }
}
