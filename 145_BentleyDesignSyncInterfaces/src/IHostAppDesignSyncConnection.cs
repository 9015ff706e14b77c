using System;
using Bentley.ECExchange.Differencing;

namespace Bentley.DesignSync.Interfaces
   {
   /// <summary>
   /// Every component application that uses the DesignSync Framework will implement an instance
   /// of this class to make application-specific decisions during the differencing process.
   /// </summary>
   abstract public class IHostAppDesignSyncConnection
      {
      /// <summary>
      /// Return an instance of the application-specific InstanceComparer to see if two
      /// instances are the same (denoted by their sync ids)
      /// </summary>
      /// <returns>An instance of InstanceComparer class</returns>
      /// <remarks>
      /// Returns null if a derived class does not override this method
      /// </remarks>
      virtual public InstanceComparer GetInstanceComparer()
         {
         // Null tells the caller that no host-specific comparer exists, so callers must check for
         // it before use.
         return null;
         }

      /// <summary>
      /// Return an instance of the application-specific InstanceHasher that returns a hash value for instances.
      /// </summary>
      /// <returns>An instance of InstanceHasher class</returns>
      /// <remarks>
      /// Returns null if a derived class does not override this method
      /// </remarks>
      virtual public InstanceHasher GetInstanceHasher()
      {
        // Null here means no host-specific hasher, so callers must handle that case.
        return null;
      }

      /// <summary>
      /// Gets the directory where the aligned GroupChange.xml file is written to and read from. This
      /// directory should be the same as the directory passed to TransactionLog, TravelogueLog,
      /// and Resolver classes to create a full path to the aligned xml file.
      /// </summary>
      /// <returns>
      /// The application's aligned GroupChange.xml file directory.
      /// </returns>
      abstract public String GetWorkingDirectory();

      /// <summary>
      /// Returns the name of the application for tracking instances that have always been rejected.
      /// This name will be displayed in the xml always rejected file so that when it is read later
      /// user knows which application added the xml file. If the always rejected functionality is
      /// not supported then the default name is empty string.
      /// </summary>
      /// <returns>The application name for tracking always rejected instances.</returns>
      public virtual string GetApplicationNameForAlwaysRejected()
         {
         // An empty name means the host does not track always rejected instances under any
         // application name.
         return "";
         }

      /// <summary>
      /// Checks if application will create transaction log entries.
      /// </summary>
      /// <returns>true if transaction log will be created; otherwise, false</returns>
      abstract public bool CreateTransactionLogEntries { get; }

      /// <summary>
      /// Returns the name of the current user i.e. the person commiting changes.
      /// </summary>
      /// <returns>The name of the user performing a commit operation</returns>
      public virtual string GetUserName()
         {
         // An empty string means the host supplies no user name for the commit.
         return "";
         }

      /// <summary>
      /// Indicates whether to mandate commit messages.
      /// If this is set to true, then the user is prompted to enter a commit message before performing a commit.
      /// </summary>
      /// <returns>true if commit messages need to be mandated; otherwise, false</returns>
      abstract public bool MandateCommitMessages { get; }
      }
   }
