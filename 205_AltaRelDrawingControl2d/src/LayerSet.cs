using System;
using System.Collections.Generic;
using System.Drawing;
using AltaRel.Geometry;

namespace AltaRel.DrawingControl2d
{
	/// <summary>
	/// Contains an ordered list of Layers
	/// </summary>
	public class LayerSet
	{
		/// <summary>
		/// List order is drawing order. Later layers paint over earlier ones.
		/// </summary>
		List<Layer> m_layers;
		RectangleF m_bound;

		/// <summary>
		/// Create a new, empty, ordered list of Layers
		/// </summary>
		public LayerSet()
		{
			m_layers = new List<Layer>();
			m_bound = new RectangleF();
			Geom.SetRectNull(ref m_bound);
		}

		/// <summary>
		/// Get a Layer object by index
		/// </summary>
		public Layer this[int i]
		{
			get { return m_layers[i]; }
		}

		/// <summary>
		/// Get a Layer object by name
		/// </summary>
		/// <param name="name">Name of the layer</param>
		/// <returns>The layer, or null if it does not exist</returns>
		public Layer this[string name]
		{
			get 
			{
				foreach(Layer layer in m_layers)
				{
					// The first layer with a matching name is returned. Duplicate names are
					// allowed, which hides the later ones.
					if(layer.Name == name)
						return layer;
				}

				return null;
			}
		}

		/// <summary>
		/// Mark all layers in the set as being obsolete.  Some drawing operations
		/// might make dependent layers become invalid, e.g. where the drawing build
		/// callback is looking at dimensions updated in other layers.
		/// </summary>
		public void InvalidateAllLayers()
		{
            foreach(Layer layer in m_layers)
            {
            	layer.Invalidate();
            }
		}

		/// <summary>
		/// Get the number of layers in the set.
		/// </summary>
		public int Count
		{
			get { return m_layers.Count; }
		}

		/// <summary>
		/// Get the current bounding rectangle of the contents of all the layers in the set.
		/// This method is not guaranteed to be valid if the layer set have been modified since
		/// the last repaint operation.
		/// </summary>
		public RectangleF Bound
		{
			get { return m_bound; }
		}

		/// <summary>
		/// Add a Layer to the end of the Layer list.
		/// </summary>
		/// <param name="name">Name to give to the Layer</param>
		/// <param name="buildDelegate">Delegate function that will be called as neccessary to request
		/// the Layer build its internal primitives, or null if none is to be used.</param>
		/// <returns></returns>
		public Layer AddLayer(string name, LayerBuilder buildDelegate)
		{
			Layer layer = new Layer(name, buildDelegate);
			m_layers.Add(layer);
			return layer;
		}

		/// <summary>
		/// Insert a Layer to the specified position in the layer list.  All layers in the list
		/// with a higher index are moved up.
		/// </summary>
		/// <param name="index">Index (position in the drawing order) at which to insert the new Layer</param>
		/// <param name="name">Name of the new layer</param>
		/// <param name="buildDelegate">The layer build delegate, or null</param>
		/// <returns>The newly created layer</returns>
		public Layer InsertLayer(int index, string name, LayerBuilder buildDelegate)
		{
			Layer layer = new Layer(name, buildDelegate);
			m_layers.Insert(index, layer);
			return layer;
		}

		/// <summary>
		/// Update the selected state of all the layers in the model.
		/// </summary>
		/// <returns>True if any data changed</returns>
		internal bool PreRenderUpdate()
		{
			bool changed = false;

			foreach(Layer layer in m_layers)
			{
				// Every layer is rebuilt if needed before its state is read, so a layer that has
				// just rebuilt reports Changed in this same pass.
				layer.CheckRebuild();
				if(layer.PresentationState == LayerPresentationState.Changed)
					changed = true;
			}

			// The set bound is recomputed only when some layer changed. Otherwise it keeps its
			// value from an earlier pass.
			if(changed)
			{
				Geom.SetRectNull(ref m_bound);
				foreach(Layer layer in m_layers)
				{
					m_bound = Geom.Union(m_bound, layer.Bound);
				}
			}

			return changed;
		}

		/// <summary>
		/// Get the bounding rectangle of the drawing after it has been rotated (this method
		/// uses only the extent of each layer, so is not accurate.
		/// </summary>
		/// <param name="mat">The rotation matrix.</param>
		/// <returns></returns>
		internal RectangleF GetRotatedBoundSimple(System.Drawing.Drawing2D.Matrix mat)
		{
			RectangleF rect = new RectangleF();
			Geom.SetRectNull(ref rect);

			foreach(Layer layer in m_layers)
			{
				// SizeImportant is always true at present, so no layer is skipped.
				if(!layer.SizeImportant)
					continue;

				rect = Geom.Union(rect, layer.GetRotatedBoundSimple(mat));
			}

			return rect;
		}

		/// <summary>
		/// Get the bounding rectangle of the drawing after it has been rotated (this method
		/// applies the rotation to each primitive in each layer in the drawing, thus returning a tight bound rect).
		/// </summary>
		/// <param name="mat">The rotation matrix.</param>
		/// <returns></returns>
		internal RectangleF GetRotatedBound(System.Drawing.Drawing2D.Matrix mat)
		{
			RectangleF rect = new RectangleF();
			Geom.SetRectNull(ref rect);

			foreach (Layer layer in m_layers)
			{
				if(!layer.SizeImportant)
					continue;

				rect = Geom.Union(rect, layer.GetRotatedBound(mat));
			}

			return rect;
		}

		/// <summary>
		/// Render all the layers in a set.
		/// </summary>
		/// <param name="param">The set of drawing parameters to use to render the set.</param>
		internal void Render(DrawParameters param)
		{
			foreach(Layer layer in m_layers)
			{
				layer.Render(param);
			}	
		}

		/// <summary>
		/// Clear the selected status of all layers in the model, with the exception of a set of
		/// layers that are to be left out.
		/// </summary>
		/// <param name="exceptedLayers">An array of Layers that are to be left out of the process.</param>
		internal bool ClearSelectionInAllLayers(Layer[] exceptedLayers)
		{
			bool changeFound = false;
			foreach(Layer ourLayer in m_layers)
			{
				bool include = true;
                if(exceptedLayers != null)
				{
					// The loop stops early once the layer is found in the excepted list. Layers
					// are compared by reference.
					for(int i = 0; i < exceptedLayers.Length && include != false; i++)
					{
						if(exceptedLayers[i] == ourLayer)
						{
							include = false;
						}
					}
				}

				if(include)
				{
					if(ourLayer.ClearSelection())
						changeFound = true;
				}
			}

			return changeFound;
		}

        /// <summary>
        /// Frees up any managed reference data in any layers when they
        /// are about to be disposed of completely
        /// </summary>
        internal void OnControlDispose()
        {
        	foreach(Layer layer in m_layers)
        	{
        		layer.DisposeManagedItemData();
        	}
        }
	}
}
