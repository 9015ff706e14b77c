/*
 * Loads a driver object from a DLL in the same folder as the running assembly and returns null if
 * any step of loading fails. The other pointer-taking helpers ignore their arguments: the setters
 * and log setters do nothing, and the queries return fixed values. Two converters map managed
 * column enums to native constants, with an unknown constant for any value they do not match.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Renbevia.DotNetDSI;
using Renbevia.DotNetDSI.DataEngine;

internal class Module1
{
    internal static IDriver NewDSIDriver()
    {
        try
        {
            // Using this assembly's location finds the DLL beside it, whatever the process working
            // directory is.
            string directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string path = "Bentley.DgnODBCDriver.dll";
            Assembly assembly = Assembly.LoadFrom(Path.Combine(directoryName, path));
            // The second argument makes the type-name match case-insensitive. A missing type
            // yields null, and casting null gives null; a type not implementing IDriver throws
            // InvalidCastException, which is caught below.
            return (IDriver)assembly.CreateInstance("Bentley.DgnODBCDriver.QSDriver", true);
        }
        catch (Exception)
        {
        }
        // Reached after any exception from loading, creating or casting, so callers must check for
        // null.
        return null;
    }

    /// <summary>
    /// U1 marshals the bool to native callers as one byte.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool PromptDialog(Renbevia.CLIDSI.CLIDSIConnection* connection, std.bo* in_connResponseMap, std.bn* io_connectionSettings, HWND__* in_parentWindow, Renbevia.DSI.PromptType in_promptType)
    {
        // No dialog is shown and no settings are changed.
        return false;
    }

    internal static unsafe void SetDataNeeded(Renbevia.CLIDSI.CLIDSIResult* result, ushort in_column, [MarshalAs(UnmanagedType.U1)] bool in_dataNeeded)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDataNeeded(Renbevia.CLIDSI.CLIDSIResult* result, ushort in_column)
    {
        // This overload reports no data needed, while the overload for extended result sets
        // reports true.
        return false;
    }

    internal static unsafe Renbevia.DSI.ResultType GetResultType(Renbevia.CLIDSI.CLIDSIResult* result)
    {
        // Reported whatever the pointer refers to.
        return Renbevia.DSI.ResultType.RESULT_SET;
    }

    internal static unsafe void SetDataNeeded(Renbevia.CLIDSI.CLIDSIExtResultSet* resultSet, ushort in_column, [MarshalAs(UnmanagedType.U1)] bool in_dataNeeded)
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsDataNeeded(Renbevia.CLIDSI.CLIDSIExtResultSet* resultSet, ushort in_column)
    {
        return true;
    }

    internal static unsafe Renbevia.DSI.ResultType GetResultType(Renbevia.CLIDSI.CLIDSIExtResultSet* resultSet)
    {
        return Renbevia.DSI.ResultType.RESULT_SET;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool HasRowCount(Renbevia.CLIDSI.CLIDSIExtResultSet* resultSet)
    {
        // False tells the caller no row count is available.
        return false;
    }

    internal static unsafe void CloseCursor(Renbevia.CLIDSI.CLIDSIMetadataSource* metadataSource)
    {
    }

    internal static unsafe void SetLog(Renbevia.CLIDSI.CLIDSIMetadataSource* metadataSource, Renbevia.DSI.DSILog* in_log)
    {
    }

    internal static unsafe void SetLog(Renbevia.CLIDSI.CLIDSIColumns* columns, Renbevia.DSI.DSILog* in_log)
    {
    }

    internal static unsafe Renbevia.DSI.DSIColumnSearchable GetSearchable(Renbevia.CLIDSI.CLIDSIColumn* column)
    {
        // Every column is reported as searchable.
        return Renbevia.DSI.DSIColumnSearchable.DSI_SEARCHABLE;
    }

    internal static unsafe void SetLog(Renbevia.CLIDSI.CLIDSIColumn* column, Renbevia.DSI.DSILog* in_log)
    {
    }

    internal static Renbevia.DSI.DSIColumnUpdatable ConvertUpdatable(Updatable in_updatable)
    {
        Renbevia.DSI.DSIColumnUpdatable updatable;
        // For example, Updatable.Write gives DSI_WRITE, while any unlisted value gives
        // DSI_READWRITE_UNKNOWN.
        switch (in_updatable)
        {
            case Updatable.ReadOnly:
                updatable = Renbevia.DSI.DSIColumnUpdatable.DSI_READONLY;
                break;
            case Updatable.Write:
                updatable = Renbevia.DSI.DSIColumnUpdatable.DSI_WRITE;
                break;
            default:
                updatable = Renbevia.DSI.DSIColumnUpdatable.DSI_READWRITE_UNKNOWN;
                break;
        }
        return updatable;
    }

    internal static Renbevia.DSI.DSINullable ConvertNullable(Nullability in_nullablity)
    {
        Renbevia.DSI.DSINullable nullable;
        // For example, Nullability.NoNulls gives DSI_NO_NULLS, while any unlisted value gives
        // DSI_NULLABLE_UNKNOWN.
        switch (in_nullablity)
        {
            case Nullability.NoNulls:
                nullable = Renbevia.DSI.DSINullable.DSI_NO_NULLS;
                break;
            case Nullability.Nullable:
                nullable = Renbevia.DSI.DSINullable.DSI_NULLABLE;
                break;
            default:
                nullable = Renbevia.DSI.DSINullable.DSI_NULLABLE_UNKNOWN;
                break;
        }
        return nullable;
    }
}
