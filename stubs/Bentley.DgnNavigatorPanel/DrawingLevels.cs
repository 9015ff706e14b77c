// Stand-in for the design-file viewport of the DgnNavigator: the members the ISM engine (020, its exchange window and
// level display) calls. Every level is drawn until a level list turns some off; the stand-in's view tool bar never
// changes, so ViewToolBarUpdated is not raised.
using System;
using System.Collections.Generic;
using Bentley.DgnPlatformNET;

namespace Bentley.DgnNavigator
    {
    public partial class DgnNavigatorPanel
        {
        readonly Dictionary<DgnModel, Dictionary<LevelId, bool>> m_drawingLevels = new Dictionary<DgnModel, Dictionary<LevelId, bool>> ();

        public event EventHandler ViewToolBarUpdated;

        /// <summary>The levels drawn in the model's view, one bit a level (bit 0 is level 1).</summary>
        public Bitmask GetDrawingLevelsMask (DgnModel model)
            {
            Bitmask mask = Bitmask.Create (true);
            Dictionary<LevelId, bool> levels;
            if (null != model && m_drawingLevels.TryGetValue (model, out levels))
                foreach (KeyValuePair<LevelId, bool> level in levels)
                    mask.SetBit ((uint)level.Key - 1, level.Value);
            return mask;
            }

        /// <summary>Turns the listed levels of the model's view on or off.</summary>
        public void SetDrawingLevels (Dictionary<LevelId, bool> levels, DgnModel model)
            {
            if (null == model)
                throw new ArgumentNullException ("model");
            m_drawingLevels[model] = new Dictionary<LevelId, bool> (levels);
            Invalidate ();
            }
        }
    }
