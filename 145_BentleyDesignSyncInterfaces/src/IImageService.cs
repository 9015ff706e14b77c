using System.Drawing;

namespace Bentley.DesignSync.Interfaces
   {
   /// <summary>
   /// Application service provider interface for retrieving application information that can be consumed by various application components.
   /// </summary>
   public interface IImageService
      {
      #region Public properties

      /// <summary>
      /// Gets the application icon.
      /// </summary>
      Icon ApplicationIcon { get; }
      #endregion
      }

   }
