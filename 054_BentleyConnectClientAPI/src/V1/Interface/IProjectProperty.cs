/*
 * Read-only key, name, value and display flag for one project property; with no InterfaceType
 * attribute, COM exposes it as dual by default.
 */
using System;
using System.Runtime.InteropServices;

namespace Bentley.Connect.Client.API.V1.Interface
{
    [ComVisible(true), Guid("F843AEB5-505F-4C17-895D-6B7EC924833E")]
    public interface IProjectProperty
    {
        [DispId(1)]
        string Key { get; }

        [DispId(2)]
        string Name { get; }

        [DispId(3)]
        string Value { get; }

        [DispId(4)]
        bool Display { get; }
    }
}
