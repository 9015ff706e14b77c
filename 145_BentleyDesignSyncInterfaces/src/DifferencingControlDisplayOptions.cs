using System;

namespace Bentley.DesignSync.Interfaces
   {
   /// <summary>
   /// Defines the Display Options for the differencing control.
   /// </summary>
   [Flags]
   public enum DifferencingControlDisplayOptions
      {
      /// <summary>
      /// No specific options
      /// </summary>
      None = 0,

      /// <summary>
      /// Allow property group selection for multiple instance selection
      /// </summary>
      PropertyGroupOnMultipleSelection = 1,

      /// <summary>
      /// Display relationships as properties
      /// </summary>
      DisplayRelationshipsAsProperties = 2,

      /// <summary>
      /// Display null properties as added or deleted
      /// </summary>
      DisplayNullPropertiesAsAddedDeleted = 4,

      /// <summary>
      /// Hides properties that are null in both revisions
      /// </summary>
      HideNullEqualProperties = 8,

      /// <summary>
      /// Groups the properties by their ECCategory
      /// </summary>
      SortByECCategory = 16
      }
   }
