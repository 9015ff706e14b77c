using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync.Interfaces
   {
   /// <summary>
   /// Defines the interface to tracking always rejected instances.
   /// </summary>
   public interface IAlwaysRejectedResults
      {
      /// <summary>
      /// Returns the list of always rejected instances.
      /// </summary>
      /// <returns>Always rejected instances</returns>
      IList<IECInstance> GetAlwaysRejectedInstances();

      /// <summary>
      /// Returns the name of the application providing the always rejected instances.
      /// </summary>
      /// <returns>Application name</returns>
      string GetApplicationName();
      }
   }
