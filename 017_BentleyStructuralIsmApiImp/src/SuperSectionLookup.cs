/*
 * Holds ten shared static lookup tables, each mapping a string to an int: a data-member table and
 * a method table for each Super Section version from 1 to 5. No field has an initializer, so each
 * stays null until other code assigns it, and every reader then shares that one instance.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Internal class of static data definitions meant to be shared by multiple implementation classes.
/// </summary>
internal class SuperSectionLookup
{
    #region Static Look Up Table For Data members of Version 1 Super Section
    /// <summary>
    /// Static and internal, so one table is shared by all users in this assembly, and any of them
    /// can replace it.
    /// </summary>
    internal static Dictionary<string, int> DataMembersV1;
    #endregion

    #region Static Look Up Table For Data members of Version 2 Super Section
    internal static Dictionary<string, int> DataMembersV2;
    #endregion

    #region Static Look Up Table For Data members of Version 3 Super Section
    internal static Dictionary<string, int> DataMembersV3;
    #endregion

    #region Static Look Up Table For Data members of Version 4 Super Section
    internal static Dictionary<string, int> DataMembersV4;
    #endregion

    #region Static Look Up Table For Data members of Version 5 Super Section
    internal static Dictionary<string, int> DataMembersV5;
    #endregion

    #region Static Look Up Table For methods of Version 1 Super Section
    internal static Dictionary<string, int> MethodsV1;
    #endregion

    #region Static Look Up Table For methods of Version 2 Super Section
    internal static Dictionary<string, int> MethodsV2;
    #endregion

    #region Static Look Up Table For methods of Version 3 Super Section
    internal static Dictionary<string, int> MethodsV3;
    #endregion

    #region Static Look Up Table For methods of Version 4 Super Section
    internal static Dictionary<string, int> MethodsV4;
    #endregion

    #region Static Look Up Table For methods of Version 5 Super Section
    internal static Dictionary<string, int> MethodsV5;
    #endregion
}
