/*
 * Exception type with no message or data; its constructor sets nothing.
 */
using System;

namespace Bentley.Connect.Client.PrefSyncAPI
{
    public class ConflictException : Exception
    {
        public ConflictException()
        {

        }
    }
}
