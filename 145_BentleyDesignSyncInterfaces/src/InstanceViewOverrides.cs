using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync.Interfaces
   {
   /// <summary>
   /// Represents view overrides for a specific instance.
   /// </summary>
   public class InstanceViewOverrides
      {
      /// <summary>
      /// Initializes a new instance of the InstanceViewOverrides class.
      /// </summary>
      public InstanceViewOverrides()
         {
         // The setter is private, so callers add to this list and never replace it; it is never
         // null.
         Instances = new List<IECInstance>();
         }

      /// <summary>
      /// Gets the list of instances that will use the particular override values.
      /// </summary>
      public IList<IECInstance> Instances
         {
         get; 
         private set;
         }

      /// <summary>
      /// Gets or sets the RGB color value to use for the instance.
      /// </summary>
      /// <remarks>
      /// Use the value System.Drawing.ColorTranslator.ToWin32(System.Drawing.Color.FromArgb(red, green, blue)) to set this value.
      /// </remarks>
      public int? RGBColor
         {
         // Null leaves the instance colour unchanged; a value is a Win32 colour integer.
         get; 
         set;
         }

      /// <summary>
      /// Gets or sets the transparency percentage to use for the instance (value between 0 and 100).
      /// A 0 value represents a completely transparent instance (thus invisible) and a 100 value represents
      /// a completely opaque instance.
      /// </summary>
      public int? TransparencyPercentage
         {
         // Null leaves transparency unchanged; 0 is invisible and 100 is fully opaque.
         get; 
         set;
         }
      }
   }
