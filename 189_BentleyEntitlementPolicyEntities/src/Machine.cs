/*
 * Holds one machine entry's name, insert and update times, the updating user's id and a deletion
 * flag, with no behavior.
 */
using System;

namespace Bentley.Entitlement.PolicyEntities
{
    public class Machine
    {
        public string MachineName { get; set; }
        public DateTime InsertedDateTime { get; set; }
        public DateTime UpdatedDateTime { get; set; }
        public Guid UpdatedByUserId { get; set; }
        public bool IsDeleted { get; set; }
    }
}
