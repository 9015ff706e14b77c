using System;
using System.ComponentModel.Design.Serialization;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync.Interfaces
   {
   /// <summary>
   /// Defines a valid AcceptedState Enumeron 
   /// </summary>
   public enum AcceptState
      {
      /// <summary>
      /// Object is not eligible for review
      /// </summary>
      None,

      /// <summary>
      /// Object is eligible for review, but has not been reviewed
      /// </summary>
      Undecided,

      /// <summary>
      /// Object is accepted
      /// </summary>
      Accepted,

      /// <summary>
      /// Object is rejected
      /// </summary>
      Rejected,

      /// <summary>
      /// Object is rejected and applicable changes should not be applied to origin
      /// </summary>
      AlwaysRejected,

      /// <summary>
      /// Partially Accepted/Rejected for a relationship instance, applies to instance level acceptance
      /// </summary>
      Partial
      }

   /// <summary>
   /// Event arguments for a change of an item's accepted state.
   /// </summary>
   public interface IItemAcceptedStateChangedEventArgs
      {
      /// <summary>
      /// ECKey for item whose accepted state was changed
      /// </summary>
      IECKey ECKey { get; }

      /// <summary>
      /// Accepted State
      /// </summary>
      AcceptState NewValue { get; }
      }
   }
