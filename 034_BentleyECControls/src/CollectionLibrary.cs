using System;
using System.Collections;
using System.Collections.Generic;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// This static class provides convenience methods for collections
    /// </summary>
    public static class CollectionLibrary
    {
        /// <summary>
        /// Moves list item from index to targetIndex
        /// </summary>
        /// <param name="list">IList object</param>
        /// <param name="index">Specifies the position the object to be moved</param>
        /// <param name="targetIndex">Specifies the new position of the object; the items in between are shifted by one</param>
        public static void MoveItemAt(IList list, int index, int targetIndex)
        {
            // Items between the two positions shift one place toward index. Example: [a,b,c,d]
            // moving 0 to 2 gives [b,c,a,d]. Equal indexes leave the list unchanged.
            Object toMove = list[index];
            int step = index > targetIndex ? -1 : 1;
            for (int i = index; i != targetIndex; i += step)
            {
                list[i] = list[i + step];
            }
            list[targetIndex] = toMove;
        }
    }
}
