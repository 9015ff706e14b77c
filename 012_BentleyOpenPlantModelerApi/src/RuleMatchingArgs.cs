/*
 * Holds the inputs for matching auto-fitting rules in one mutable object: the candidate rule,
 * end-shape and allowed-type lists, the geometric conditions (coincidence, angle, equal sizes,
 * misalignment allowance) and the elbow and branch type strings. Each value is exposed through a
 * plain get/set property with no validation.
 */
using System.Runtime.InteropServices;

namespace Bentley.OpenPlant.Modeler.Api
{
    using System.Collections.Generic;
    using Bentley.Building.Mechanical.Components;

    internal class RuleMatchingArgs
    {
        private List<AutoFittingRule> _ruleList;
        private List<BMdEndShape> _shapeList;
        private List<BMdAllowedTypes> _typeList;
        private bool _coincident;
        private double _angle;
        private string _elbowType;
        private string _branchType;
        private bool _equalSizes;
        private double _misalignmentAllowance;

        /// <summary>
        /// Starts with null lists, false flags, a zero angle and empty type strings.
        /// _misalignmentAllowance is not assigned here and keeps its field default of 0. Because
        /// the lists start as null rather than empty, any reader of RuleList, ShapeList or TypeList
        /// must assign them or check for null before enumerating.
        /// </summary>
        public RuleMatchingArgs()
        {
            _ruleList = null;
            _shapeList = null;
            _typeList = null;
            _coincident = false;
            _angle = 0;
            _elbowType = "";
            _branchType = "";
            _equalSizes = false;
        }

        /// <summary>
        /// Stores and returns the caller's list reference itself, so later changes made through
        /// that reference show up here.
        /// </summary>
        public List<AutoFittingRule> RuleList
        {
            get
            {
                return _ruleList;
            }

            set
            {
                _ruleList = value;
            }
        }

        public List<BMdEndShape> ShapeList
        {
            get
            {
                return _shapeList;
            }

            set
            {
                _shapeList = value;
            }
        }

        public List<BMdAllowedTypes> TypeList
        {
            get
            {
                return _typeList;
            }

            set
            {
                _typeList = value;
            }
        }

        public bool Coincident
        {
            // The U1 attributes make this bool marshal as a single byte across an unmanaged
            // boundary instead of the default four-byte BOOL.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _coincident;
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                _coincident = value;
            }
        }

        public double Angle
        {
            get
            {
                return _angle;
            }

            set
            {
                _angle = value;
            }
        }

        public string ElbowType
        {
            get
            {
                return _elbowType;
            }

            // No check is made, so null can replace the empty-string default.
            set
            {
                _elbowType = value;
            }
        }

        public string BranchType
        {
            get
            {
                return _branchType;
            }

            set
            {
                _branchType = value;
            }
        }

        /// <summary>
        /// Marshalled as one byte, like Coincident.
        /// </summary>
        public bool EqualSizes
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return _equalSizes;
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                _equalSizes = value;
            }
        }

        public double MisalignmentAllowance
        {
            get
            {
                return _misalignmentAllowance;
            }

            set
            {
                _misalignmentAllowance = value;
            }
        }
    }
}
