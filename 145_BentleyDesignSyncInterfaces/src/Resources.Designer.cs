namespace Bentley.DesignSync.Interfaces
   {
   /// <summary>
   /// A strongly-typed resource class for looking up localized strings.
   /// </summary>
   [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
   [System.Diagnostics.DebuggerNonUserCode]
   internal class Resources
      {
      private static System.Resources.ResourceManager resourceMan;

      private static System.Globalization.CultureInfo resourceCulture;

      internal Resources()
         {
         }

      /// <summary>
      /// Returns the cached ResourceManager instance used by this class.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
      internal static System.Resources.ResourceManager ResourceManager
         {
         get
            {
            if (object.ReferenceEquals(resourceMan, null))
               {
               System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Bentley.DesignSync.Interfaces.Resources", typeof(Resources).Assembly);
               resourceMan = temp;
               }
            return resourceMan;
            }
         }

      /// <summary>
      /// Overrides the current thread's CurrentUICulture property for all
      /// resource lookups using this strongly typed resource class.
      /// </summary>
      [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
      internal static System.Globalization.CultureInfo Culture
         {
         get
            {
            return resourceCulture;
            }
         set
            {
            resourceCulture = value;
            }
         }

      internal static string ERROR_STRING
         {
         get
            {
            return ResourceManager.GetString("ERROR_STRING", resourceCulture);
            }
         }

      internal static string INVALID_INSTANCES_STRING
         {
         get
            {
            return ResourceManager.GetString("INVALID_INSTANCES_STRING", resourceCulture);
            }
         }

      internal static string SELECT_INVALID_OBJECTS_STRING
         {
         get
            {
            return ResourceManager.GetString("SELECT_INVALID_OBJECTS_STRING", resourceCulture);
            }
         }
      }
   }
