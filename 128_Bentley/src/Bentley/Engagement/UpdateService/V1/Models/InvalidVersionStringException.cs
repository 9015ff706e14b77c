/*
 * Exception with a fixed message, thrown by ProductVersion when a dotted version part does not
 * parse as a number.
 */
using System;
using System.Runtime.Serialization;

namespace Bentley.Engagement.UpdateService.V1.Models
{
    [DataContract]
    public class InvalidVersionStringException : Exception
    {
        public InvalidVersionStringException() : base("Invalid Version String specified, must be of form #.#.#.# (all numbers and .)")
        { }
    }
}
