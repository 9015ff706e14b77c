namespace Bentley.DesignSync.Interfaces
   {
   /// <summary>
   /// Defines the Display Mode for the differencing control.
   /// </summary>
   public enum DifferencingControlDisplayMode
      {
      /// <summary>
      /// Null object (nothing is selected)
      /// </summary>
      Default,

      /// <summary>
      /// Single or multiple instances of the same design component type selected
      /// </summary>
      Review,

      /// <summary>
      /// Multiple instances of multiple design component types selected
      /// </summary>
      RevisionData
      }
   }
