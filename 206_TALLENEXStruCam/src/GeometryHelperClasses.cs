using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace TALLENEX.StruCam
{
    /// <summary>
    /// A polyline vertex: a position plus the widths at the segment start and end, and a bulge
    /// value.
    /// </summary>
    public class PolyLineTriple : Triple
    {
        public PolyLineTriple(double x, double y, double z, double startingWidth, double endWidth, double bulge)
            :base(x,y,z)
        {      
            this.StartingWidth = startingWidth;
            this.EndWidth = endWidth;
            this.Bulge = bulge;
        }
        public PolyLineTriple()
        { }
   
        public double EndWidth { get; set; }
        public double Bulge { get; set; }
        public double StartingWidth { get; set; }
    }

    /// <summary>
    /// This class is used to return values in functions where the function may fail and may not return a valid value
    /// It is similar to the Nullable&lt;T&gt; except that can be used for non-structure types.
    /// </summary>
    public class MayBe<T> : IEnumerable<T>
    {
        private readonly IEnumerable<T> _values;

        /// <summary>
        /// Creates an empty MayBe that will have no value used to indicate that no valid result
        /// was returned from a function.
        /// </summary>
        public MayBe()
        {
            
            _values = new T[0];
        }

        /// <summary>
        /// Creates an instance of type MayBe that has a value.
        /// </summary>
        public MayBe(T value)
        {
            _values = new[] { value };
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Copies the value, if there is one, into a MayBe of object.
        /// </summary>
        public MayBe<Object> Clone()
        {
            if (this.Any())
                return new MayBe<Object>((Object)_values.First());
            return new MayBe<object>();          
        }
    }
}
