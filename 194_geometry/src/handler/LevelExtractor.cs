/*
 * Holds a native data pointer and a layer dictionary keyed by name that starts empty. Levels
 * returns the live dictionary, so callers fill it directly.
 */
using System.Collections.Generic;

using belleno.ie;
using layer;

namespace handler
{
    unsafe public sealed class LevelExtractor
    {
        private DexData* ieData_;
        private Dictionary<string, Layer> levels_;

        public LevelExtractor(DexData* ieData) {
            ieData_ = ieData;
            levels_ = new Dictionary<string, Layer>();
        }

        public DexData* IeData {
            get {
                return ieData_;
            }
        }

        public Dictionary<string, Layer> Levels {
            get {
                return levels_;
            }
        }
    }
}
