/*
 * Holds a lazily created list of 2D load lines and a length unit, which defaults to "m" when the
 * given unit is null or empty. InitGeometry only records that geometry was created.
 */
using System.Collections.Generic;

namespace Bentley.Structural.PropertyCatalog.Client
{
    public class CMSAntennaModel
    {
        private bool _bGeomCreated;
        /// <summary>
        /// Stays null until the first AddLoadLine call creates it.
        /// </summary>
        private List<Line2D> _loadLines;
        private string _strLengthUnit = string.Empty;

        public CMSAntennaModel(string geometryUnit)
        {
            _strLengthUnit = geometryUnit;
            
            if (string.IsNullOrEmpty(geometryUnit))
            {
                _strLengthUnit = "m";                
            }
            _bGeomCreated = false;
        }


        public string LengthUnit
        {
            get { return _strLengthUnit; }
            internal set { _strLengthUnit = value; }
        }

        public bool AddLoadLine(double x1, double y1,
                                 double x2, double y2)
        {
            // Returns true in every case, because the empty catch swallows any exception thrown
            // while the line is built or added.
            try
            {
                if (_loadLines == null)
                {
                    _loadLines = new List<Line2D>();
                }
                Line2D l = new Line2D(x1, y1, x2, y2);
                _loadLines.Add(l);
            }
            catch {}
            return true;
        }
        
        public void Clear()
        {
        }
        
        public bool InitGeometry()
        {
            // The first call sets the flag. Later calls return at once, and both paths return
            // true.
            if (_bGeomCreated)
            {
                return true;
            }
            
            _bGeomCreated = true;

            return true;

           
        }
        
        


    }
}
