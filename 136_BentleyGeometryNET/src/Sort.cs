namespace Bentley.GeometryNET {
    public abstract class Sort {
        #region Sorting
        /// <summary>
        /// Sort keys in ascending order
        /// </summary>
        /// <param name="key">  keys to sort on </param>
        /// <param name="tag">  tags to sort along with the keys </param>
        /// <param name="n">    number of keys </param>

        public static void InsertionSort( double[] key, int[] tag, int n )
        {
            // Each pass moves the smallest remaining key into slot i, so the final slot needs no
            // pass of its own; an n of 0 or 1 changes nothing.
            for ( int last = n - 1, i = 0; i < last; ++i )
                {
                int imin = i;
                double minKey = key[i];
                for ( int j = i + 1; j < n; ++j ) {
                    if ( key[j] < minKey ) {
                        minKey = key[j];
                        imin = j;
                        }
                    }
                if ( imin > i )
                    {
                    // minKey already holds key[imin], so only the tags need a temporary for the
                    // swap.
                    key[imin] = key[i];
                    key[i] = minKey;
                    int temp = tag[imin];
                    tag[imin] = tag[i];
                    tag[i] = temp;
                    }
                }
            }
        #endregion
        }
    }
