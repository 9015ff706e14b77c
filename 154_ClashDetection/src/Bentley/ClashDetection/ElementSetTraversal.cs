using System;
using System.Collections.Generic;
using System.IO;
using Bentley.DgnPlatform.Store;
using Bentley.Ustn;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Walks the elements of the active model that the criteria of sets A and B select, as the dialog's visualization and
    /// the element dump ask (the engine's own walk takes a job): levels by name, references by model or file name.
    /// </summary>
    internal static unsafe class ElementSetTraversal
    {
        private static bool Matches(ElementSet set, ElementData element)
        {
            if (null == set)
                return false;
            foreach (Criteria criteria in set.Criteria)
                switch (criteria.Type)
                {
                    case CriteriaType.Level:
                        Dictionary<string, Dictionary<string, string>> levels;
                        Dictionary<string, string> level;
                        string id;
                        if (element.Model.File.Tables.TryGetValue("Level", out levels) && levels.TryGetValue(criteria.Identifier, out level)
                            && level.TryGetValue("Id", out id) && id == element.Level.ToString())
                            return true;
                        break;
                    case CriteriaType.Reference:
                        if (string.Equals(criteria.Identifier, element.Model.Name, StringComparison.OrdinalIgnoreCase)
                            || string.Equals(criteria.Identifier, Path.GetFileName(element.Model.File.Path), StringComparison.OrdinalIgnoreCase))
                            return true;
                        break;
                }
            return false;
        }

        /// <summary>The walk with no argument for the callback (0).</summary>
        internal static void Traverse(ElementSetTraverseDelegate callback, ElementSet setA, ElementSet setB, int noArg)
        {
            Traverse(callback, setA, setB, (void*)null);
        }

        /// <summary>Calls back for each graphic element of the active model in set A and/or set B.</summary>
        internal static void Traverse(ElementSetTraverseDelegate callback, ElementSet setA, ElementSet setB, void* arg)
        {
            DgnModelRef* model = Module1.fw();
            if (null == model)
                return;
            foreach (ElementData element in ((ModelData)NativeObjects.Target(model)).LiveElements)
            {
                if (!element.IsGraphic)
                    continue;
                bool inA = Matches(setA, element), inB = Matches(setB, element);
                if (inA || inB)
                    callback(Bentley.DisplayPath.FromElement(element), inA, inB, arg);
            }
        }
    }
}
