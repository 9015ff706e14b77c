/*
 * Exposes the shape mode values and type checks of ShapeModes to COM clients through an instance
 * object, since each member here only reads or calls ShapeModes through its type name and adds no
 * logic of its own. A COM caller creates a ComShapeModes and reads a mode string such as Straight
 * or Hook90. It can then pass such a string back to IsWitnessType, IsHookType or IsSpiralType.
 * Because the class interface type is None, only the members declared on the nested _ComShapeModes
 * interface are visible to COM, each under a fixed dispatch ID.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;

namespace welvaLix.PC.Shape {
    //
    // Class that allows for the mode elements be accessed via COM
    //
    [ComClass("ACDF0A54-BB20-4c60-979D-5CFEDC79BD09", "14548487-6837-4ef2-9082-33B25DDF3111", "0515F7BF-D1B0-4774-8926-680819ADC4A3")]
    [ClassInterface(ClassInterfaceType.None)]
    //// The GUID of the COM Object itself
    [Guid("ACDF0A54-BB20-4c60-979D-5CFEDC79BD09")]
    public class ComShapeModes : ComShapeModes._ComShapeModes {
        //// These must be this way, they cannot be declared as user's variables
        public const string ClassId = "ACDF0A54-BB20-4c60-979D-5CFEDC79BD09";
        /// <summary>
        /// Must stay equal to the Guid attribute on the nested _ComShapeModes interface, just as
        /// ClassId matches the Guid attribute on the class itself.
        /// </summary>
        public const string InterfaceId = "14548487-6837-4ef2-9082-33B25DDF3111";
        /// <summary>
        /// Third GUID passed to the ComClass attribute; no events interface carrying this GUID is
        /// declared here.
        /// </summary>
        public const string EventsId = "0515F7BF-D1B0-4774-8926-680819ADC4A3";

        /// <summary>
        /// Each mode property returns the ShapeModes value unchanged on every read, so a COM client
        /// gets whatever ShapeModes holds at that moment.
        /// </summary>
        public string Straight {
            get {
                return ShapeModes.Straight;
            }
        }

        public string Slope {
            get {
                return ShapeModes.Slope;
            }
        }

        public string Radius {
            get {
                return ShapeModes.Radius;
            }
        }

        public string UBar {
            get {
                return ShapeModes.UBar;
            }
        }

        public string T3 {
            get {
                return ShapeModes.T3;
            }
        }

        public string Hook90 {
            get {
                return ShapeModes.Hook90;
            }
        }

        public string Hook135 {
            get {
                return ShapeModes.Hook135;
            }
        }

        public string Hook180 {
            get {
                return ShapeModes.Hook180;
            }
        }

        public string GraphicOnly {
            get {
                return ShapeModes.GraphicOnly;
            }
        }

        public string Spiral {
            get {
                return ShapeModes.Spiral;
            }
        }

        public string RectangularSpiral {
            get {
                return ShapeModes.RectangularSpiral;
            }
        }

        public string EndPrep {
            get {
                return ShapeModes.EndPrep;
            }
        }

        public string Witness {
            get {
                return ShapeModes.Witness;
            }
        }

        public string Witness2P {
            get {
                return ShapeModes.Witness2P;
            }
        }

        public string DiagWitness {
            get {
                return ShapeModes.DiagWitness;
            }
        }

        public string RadiusWitness {
            get {
                return ShapeModes.RadiusWitness;
            }
        }

        public string ArcedWitness {
            get {
                return ShapeModes.ArcedWitness;
            }
        }

        public string WitnessNoLeg {
            get {
                return ShapeModes.WitnessNoLeg;
            }
        }

        public string LegName {
            get {
                return ShapeModes.LegName;
            }
        }

        public string MovLegName {
            get {
                return ShapeModes.MovLegName;
            }
        }

        public string StretchWit {
            get {
                return ShapeModes.StretchWit;
            }
        }

        //// Freeform shape types
        public string FreeFormSlope {
            // The four FreeForm properties follow the same pattern as the modes above, under
            // dispatch IDs 22 to 25.
            get {
                return ShapeModes.FreeFormSlope;
            }
        }

        public string FreeFormIn {
            get {
                return ShapeModes.FreeFormIn;
            }
        }

        public string FreeFormOut {
            get {
                return ShapeModes.FreeFormOut;
            }
        }

        public string FreeFormText {
            get {
                return ShapeModes.FreeFormText;
            }
        }

        /// <summary>
        /// Forwards the string to ShapeModes.IsWitnessType and returns its answer; how a null or
        /// unknown string is treated is decided there, not here.
        /// </summary>
        public bool IsWitnessType(string type) {
            return ShapeModes.IsWitnessType(type);
        }

        /// <summary>
        /// Same forwarding as IsWitnessType, for the hook check.
        /// </summary>
        public bool IsHookType(string type) {
            return ShapeModes.IsHookType(type);
        }

        public bool IsSpiralType(string type) {
            return ShapeModes.IsSpiralType(type);
        }

        //
        // Interface that has all the accessible elements for the COM Class
        //
        [ComVisible(true)]
        [Guid("14548487-6837-4ef2-9082-33B25DDF3111")]
        public interface _ComShapeModes {
            /// <summary>
            /// Each property carries the same DispId on itself and on its getter, and the numbers
            /// run from 1 to 28 across the interface. Late-bound callers invoke members by these
            /// IDs, so renumbering or reusing one changes what existing callers reach.
            /// </summary>
            [DispId(1)]
            string Straight { [DispId(1)]get; }

            [DispId(2)]
            string Slope { [DispId(2)]get; }

            [DispId(3)]
            string Radius { [DispId(3)]get; }

            [DispId(4)]
            string UBar { [DispId(4)]get; }

            [DispId(5)]
            string T3 { [DispId(5)]get; }

            [DispId(6)]
            string Hook90 { [DispId(6)]get; }

            [DispId(7)]
            string Hook135 { [DispId(7)]get; }

            [DispId(8)]
            string Hook180 { [DispId(8)]get; }

            [DispId(9)]
            string GraphicOnly { [DispId(9)]get; }

            [DispId(10)]
            string Spiral { [DispId(10)]get; }

            [DispId(11)]
            string RectangularSpiral { [DispId(11)]get; }

            [DispId(12)]
            string EndPrep { [DispId(12)]get; }

            [DispId(13)]
            string Witness { [DispId(13)]get; }

            [DispId(14)]
            string Witness2P { [DispId(14)]get; }

            [DispId(15)]
            string DiagWitness { [DispId(15)]get; }

            [DispId(16)]
            string RadiusWitness { [DispId(16)]get; }

            [DispId(17)]
            string ArcedWitness { [DispId(17)]get; }

            [DispId(18)]
            string WitnessNoLeg { [DispId(18)]get; }

            [DispId(19)]
            string LegName { [DispId(19)]get; }

            [DispId(20)]
            string MovLegName { [DispId(20)]get; }

            [DispId(21)]
            string StretchWit { [DispId(21)]get; }

            [DispId(22)]
            string FreeFormSlope { [DispId(22)]get; }

            [DispId(23)]
            string FreeFormIn { [DispId(23)]get; }

            [DispId(24)]
            string FreeFormOut { [DispId(24)]get; }

            [DispId(25)]
            string FreeFormText { [DispId(25)]get; }

            /// <summary>
            /// The three type checks take dispatch IDs 26 to 28, after the 25 string properties; a
            /// new member would need an ID not used here.
            /// </summary>
            [DispId(26)]
            bool IsWitnessType(string type);

            [DispId(27)]
            bool IsHookType(string type);

            [DispId(28)]
            bool IsSpiralType(string type);
        }
    }
}
