/*
 * Holds the values of one automatic fitting rule, assigned once in the constructor and exposed
 * only through getter-only properties. The two lists are kept and returned by reference, so a
 * change made through them by any holder is seen by every other holder.
 */
using System.Collections.Generic;
using Bentley.Building.Mechanical.Components;

namespace Bentley.OpenPlant.Modeler.Api
    {
    class AutoFittingRule
        {
        private string _condition;
        private string _className;
        private List<BMdEndShape> _allowedShapes;
        private List<BMdAllowedTypes> _allowedTypes;
        private double _angle;
        private bool _coincident;
        private bool _equalSizes;
        private string _elbowType;
        private string _branchType;

        /// <summary>
        /// Elbow and branch types come before the coincident and equal-sizes flags here, unlike the
        /// field order, so positional callers must follow this order.
        /// </summary>
        public AutoFittingRule (string condition, string className, List<BMdEndShape> allowedShapes, List<BMdAllowedTypes> allowedTypes,
                                double angle, string elbowType, string branchType, bool coincident, bool equalSizes)
            {
            _condition = condition;
            _className = className;
            _allowedShapes = allowedShapes;
            _allowedTypes = allowedTypes;
            _angle = angle;
            _elbowType = elbowType;
            _branchType = branchType;
            _coincident = coincident;
            _equalSizes = equalSizes;
            }

        public string Condition
            {
            get { return _condition; }
            }

        public string ClassName
            {
            get { return _className; }
            }

        /// <summary>
        /// Returns the same list passed to the constructor, not a copy, and it is null if null was
        /// passed.
        /// </summary>
        public List<BMdEndShape> AllowedShapes
            {
            get { return _allowedShapes; }
            }

        public List<BMdAllowedTypes> AllowedTypes
            {
            get { return _allowedTypes; }
            }

        /// <summary>
        /// The angle is stored as given, with no unit conversion or range check.
        /// </summary>
        public double Angle
            {
            get { return _angle; }
            }

        public string ElbowType
            {
            get { return _elbowType; }
            }

        public string BranchType
            {
            get { return _branchType; }
            }

        public bool Coincident
            {
            get { return _coincident; }
            }

        public bool EqualSizes
            {
            get { return _equalSizes;  }
            }
        }
    }
