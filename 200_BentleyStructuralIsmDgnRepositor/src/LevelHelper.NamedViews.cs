using System.Collections.Generic;
using Bentley.DgnPlatform;
using Bentley.DgnPlatform.Store;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
    {
    public partial class LevelHelper
        {
        /// <summary>
        /// Sets which levels a named view displays (level id to visible); levels not given keep their display. The
        /// display is kept in the file's table "NamedViewLevelDisplay", one entry a named view.
        /// </summary>
        public static unsafe void SetLevelDisplayForNamedView (DgnModel dgnModel, string namedViewName, Dictionary<uint, bool> levelToIsVisible)
            {
            if (null == dgnModel || null == namedViewName || null == levelToIsVisible)
                return;
            DesignFileData data = NativeStore.File ((Bentley.DgnPlatform.DgnFile*)dgnModel.GetDgnFile ().GetNative ().ToPointer ());
            if (null == data)
                return;
            Dictionary<string, string> entry = data.Entry ("NamedViewLevelDisplay", namedViewName);
            foreach (KeyValuePair<uint, bool> level in levelToIsVisible)
                entry[level.Key.ToString ()] = level.Value.ToString ();
            }
        }
    }
