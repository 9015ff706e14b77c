/*
 * Holds one user file's id, name, size and modified date; internal setters make it read-only
 * outside this assembly.
 */
using System;
using Bentley.Connect.Cloud.Interface;

namespace Bentley.Connect.Client.CloudLib.Model
{
    public class WSGConnectUserFile : IWSGConnectUserFile
    {
        public String Id { get; internal set; }
        public String FileName { get; internal set; }
        public long Size { get; internal set; }
        public String DateModified { get; internal set; }
    }
}
