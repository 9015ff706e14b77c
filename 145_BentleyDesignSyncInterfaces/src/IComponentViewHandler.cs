using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.Geometry;
using Bentley.DgnPlatformNET;

namespace Bentley.DesignSync.Interfaces
   {
   /// <summary>
   /// Defines an interface to the application's UI for viewing, selecting and changing the display of components.
   /// </summary>
   public interface IComponentViewHandler
      {
      #region Public methods

      /// <summary>
      /// Sets the zoom level to a specific point.
      /// </summary>
      /// <param name="point">The point at which to center the zoom level.</param>
      void ZoomAtPoint(DPoint3d point);

      /// <summary>
      /// Selects a specific set of components.
      /// </summary>
      /// <param name="instances">The set of instances to be selected.</param>
      void SelectComponents(IECInstance[] instances);

      /// <summary>
      /// Clears the selection set for any components that are currently selected.
      /// </summary>
      void ClearSelection();

      /// <summary>
      /// Displays the viewable objects.
      /// </summary>
      /// <param name="components">The instances to be displayed.</param>
      /// <param name="highlight">Whether to highlight the objects.</param>
      /// <param name="zoom">Whether to zoom in on the objects.</param>
      /// <param name="isolate">Whether to display ONLY the objects specified.</param>
      void ViewComponents(IECInstance[] components, bool highlight, bool zoom, bool isolate);

      /// <summary>
      /// Sets the view to display the supplied view bound instances in their specified colors.
      /// </summary>
      /// <param name="instanceViewOverrides">List of InstanceViewOverrides to use to set display.</param>
      void ColorCodeComponents(IEnumerable<InstanceViewOverrides> instanceViewOverrides);

      /// <summary>
      /// Sets the view flag overrides to those provided.
      /// </summary>
      /// <param name="viewFlagOverrides">View Flag Overrides to use to set display.</param>
      void SetViewFlagOverrides(ViewFlagOverrides viewFlagOverrides);

      /// <summary>
      /// Removes any existing view overrides.
      /// </summary>
      void RemoveViewFlagOverrides();

      /// <summary>
      /// Sets the DgnNavigatorControlAdapter to provide alternative DgnNavigatorControl support for this View.
      /// </summary>
      /// <param name="adapter">Adapter to use when createing and closing DgnNavigatorControl instances.</param>
      void SetDgnNavigatorControlAdapter(DifferencingControlInterfaces.IDgnNavigatorControlAdapter adapter);
      #endregion

      /// <summary>
      /// Raised when instances are selected in the view.
      /// </summary>
      event EventHandler<InstancesSelectedEventArgs> InstancesSelected;

      /// <summary>
      /// Raised when DisplayStatusColors is changing.
      /// </summary>
      event OldToNewValueEventHandler<bool> DisplayStatusColorsChanging;

      /// <summary>
      /// Raised when DisplayStatusColors has changed.
      /// </summary>
      event OldToNewValueEventHandler<bool> DisplayStatusColorsChanged;

      #region Public properties

      /// <summary>
      /// Gets or sets the zoom factor to use when zooming in on the instances.
      /// </summary>
      double ZoomFactor { get; set; }

      /// <summary>
      /// Gets or sets whether to zoom in on objects.
      /// </summary>
      bool Zoom { get; set; }

      /// <summary>
      /// Gets or sets whether to highlight objects.
      /// </summary>
      bool Highlight { get; set; }

      /// <summary>
      /// Gets or sets whether to display only the specified objects.
      /// </summary>
      bool Isolate { get; set; }

      /// <summary>
      /// Gets or sets whether to synchronize UI selection.
      /// </summary>
      bool SynchronizeSelection { get; set; }

      /// <summary>
      /// Gets or sets whether a title and type are to be displayed on views
      /// with a specific highlighting color for added/updated/deleted
      /// instances (or non-highlighted/partially invisible for no status)
      /// </summary>
      bool DisplayStatusColors { get; set; }

      /// <summary>
      /// Gets or sets the display style used for displaying objects in a view.
      /// </summary>
      DisplayStyle DisplayStyle { get; set; }

      #endregion

      }
   }
