/*
 * Reports the outcome of a component check-in as EventArgs: a status flag, a message and counts of
 * modified, deleted, new and unmodified items, all public writable fields.
 */
using System;

namespace Bentley.OpenPlant.Modeler.Api
{
    public class EndComponentCheckInEventArgs : System.EventArgs
    {
        public enum StatusFlag
        {
            /// <summary>
            /// None is zero, so it is also the default value of an unset StatusFlag.
            /// </summary>
            None = 0,
            Success = 1,
            Failure = 2,
            Warning = 3,
            Aborted = 4
        }

        public StatusFlag Status;
        public string StatusMessage;
        public int ModifiedCount;
        public int DeletedCount;
        public int NewCount;
        public int UnmodifiedCount;

        public EndComponentCheckInEventArgs(StatusFlag status, string statusMessage, int modifiedCount, int deletedCount, int newCount, int unmodifiedCount)
        {
            this.Status = status;
            this.StatusMessage = statusMessage;
            this.ModifiedCount = modifiedCount;
            this.DeletedCount = deletedCount;
            this.NewCount = newCount;
            this.UnmodifiedCount = unmodifiedCount;
        }

        public EndComponentCheckInEventArgs()
        {
            // Gives a neutral result: status None, an empty message and all counts zero.
            this.Status = StatusFlag.None;
            this.StatusMessage = "";
            this.ModifiedCount = 0;
            this.DeletedCount = 0;
            this.NewCount = 0;
            this.UnmodifiedCount = 0;
        }

    }
}
