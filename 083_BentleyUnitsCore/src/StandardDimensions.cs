/*
 * Publishes a fixed catalogue of dimensions as static read-only properties, each of which asks the
 * library returned by LibraryUnits.Current for a Dimension by a string key. No field exists, so
 * nothing is cached: every read repeats the lookup and answers from whichever library Current
 * returns at that moment. The class only forwards keys, and existence checks, matching rules and
 * the handling of an unknown key all live in GetDimension. A caller therefore needs Current to
 * return a library that defines these keys before reading any property here.
 */
namespace Bentley.Units.Core
{
    /// <summary>
    /// Container for common basic dimensions.  
    /// It is strongly recommended that similar programs use these common names to refer to dimensions.
    /// For example, a dimension of two length units should be consisted refered to as <see cref="StandardDimensions.L2"/>, and not by some
    /// intrinsically specific name like AreaInMSquared.
    /// </summary>
    public class StandardDimensions
    {      
        /// <summary>
        /// Each property below has the same shape: a getter only, no setter and no backing field,
        /// and a key literal spelled like the property name so either can be found by text search.
        /// </summary>
        public static Dimension EC
        {
            // Current is read on every call rather than once, so if it later returns another
            // library this property follows it; hold the returned Dimension in a local to keep one
            // result.
            get { return LibraryUnits.Current.GetDimension("EC"); }
        }

        /// <summary>
        /// An underscore in a key is part of the literal and is passed unchanged; the class splits,
        /// parses or rebuilds no key, so each composite name needs its own exact entry in the
        /// library.
        /// </summary>
        public static Dimension EC_L2
        {
            get { return LibraryUnits.Current.GetDimension("EC_L2"); }
        }

        public static Dimension EC_PER_L
        {
            get { return LibraryUnits.Current.GetDimension("EC_PER_L"); }
        }

        public static Dimension EC_PER_L2
        {
            get { return LibraryUnits.Current.GetDimension("EC_PER_L2"); }
        }

        public static Dimension EC_PER_L2_K2
        {
            get { return LibraryUnits.Current.GetDimension("EC_PER_L2_K2"); }
        }

        public static Dimension EC_PER_M
        {
            get { return LibraryUnits.Current.GetDimension("EC_PER_M"); }
        }

        /// <summary>
        /// Keys are passed exactly as typed, so any difference in case or spelling from the
        /// library's registered name is resolved, or rejected, only by GetDimension.
        /// </summary>
        public static Dimension K
        {
            get { return LibraryUnits.Current.GetDimension("K"); }
        }

        public static Dimension K_PER_L
        {
            get { return LibraryUnits.Current.GetDimension("K_PER_L"); }
        }

        /// <summary>
        /// Renaming a property leaves the lookup unchanged, since only the literal selects the
        /// dimension; edit both together so a search by either name still finds the pair.
        /// </summary>
        public static Dimension L
        {
            get { return LibraryUnits.Current.GetDimension("L"); }
        }

        public static Dimension L_K
        {
            get { return LibraryUnits.Current.GetDimension("L_K"); }
        }

        public static Dimension L_PER_M
        {
            get { return LibraryUnits.Current.GetDimension("L_PER_M"); }
        }

        public static Dimension L_PER_PA
        {
            get { return LibraryUnits.Current.GetDimension("L_PER_PA"); }
        }

        public static Dimension L_PER_T
        {
            get { return LibraryUnits.Current.GetDimension("L_PER_T"); }
        }

        public static Dimension L_PER_T_K
        {
            get { return LibraryUnits.Current.GetDimension("L_PER_T_K"); }
        }

        public static Dimension L_PER_T2
        {
            get { return LibraryUnits.Current.GetDimension("L_PER_T2"); }
        }

        public static Dimension L_T_EC
        {
            get { return LibraryUnits.Current.GetDimension("L_T_EC"); }
        }

        public static Dimension L_T2_PER_M
        {
            get { return LibraryUnits.Current.GetDimension("L_T2_PER_M"); }
        }

        /// <summary>
        /// This property is cited by cref in the class summary, so renaming or removing it also
        /// breaks that documentation link.
        /// </summary>
        public static Dimension L2
        {
            // Code that reads a property inside a loop repeats this lookup on each pass; reading
            // it once beforehand saves the repeated calls to Current and GetDimension.
            get { return LibraryUnits.Current.GetDimension("L2"); }
        }

        public static Dimension L2_PA_PER_M
        {
            get { return LibraryUnits.Current.GetDimension("L2_PA_PER_M"); }
        }

        public static Dimension L2_PA_PER_MOL
        {
            get { return LibraryUnits.Current.GetDimension("L2_PA_PER_MOL"); }
        }

        public static Dimension L2_PER_M
        {
            get { return LibraryUnits.Current.GetDimension("L2_PER_M"); }
        }

        public static Dimension L2_PER_MOL
        {
            get { return LibraryUnits.Current.GetDimension("L2_PER_MOL"); }
        }

        public static Dimension L2_PER_SA
        {
            get { return LibraryUnits.Current.GetDimension("L2_PER_SA"); }
        }

        public static Dimension L2_PER_T
        {
            get { return LibraryUnits.Current.GetDimension("L2_PER_T"); }
        }

        public static Dimension L2_PER_T2
        {
            get { return LibraryUnits.Current.GetDimension("L2_PER_T2"); }
        }

        public static Dimension L2_PER_T2_K
        {
            get { return LibraryUnits.Current.GetDimension("L2_PER_T2_K"); }
        }

        public static Dimension L2_PER_T3
        {
            get { return LibraryUnits.Current.GetDimension("L2_PER_T3"); }
        }

        public static Dimension L3
        {
            get { return LibraryUnits.Current.GetDimension("L3"); }
        }

        public static Dimension L3_PER_M
        {
            get { return LibraryUnits.Current.GetDimension("L3_PER_M"); }
        }

        public static Dimension L3_PER_MOL
        {
            get { return LibraryUnits.Current.GetDimension("L3_PER_MOL"); }
        }

        public static Dimension L3_PER_T
        {
            get { return LibraryUnits.Current.GetDimension("L3_PER_T"); }
        }

        public static Dimension L3_PER_T_EC
        {
            get { return LibraryUnits.Current.GetDimension("L3_PER_T_EC"); }
        }

        public static Dimension L4
        {
            get { return LibraryUnits.Current.GetDimension("L4"); }
        }

        public static Dimension L4_PER_T2
        {
            get { return LibraryUnits.Current.GetDimension("L4_PER_T2"); }
        }

        public static Dimension L6
        {
            get { return LibraryUnits.Current.GetDimension("L6"); }
        }

        public static Dimension LF
        {
            get { return LibraryUnits.Current.GetDimension("LF"); }
        }

        public static Dimension LF_PER_L2
        {
            get { return LibraryUnits.Current.GetDimension("LF_PER_L2"); }
        }

        public static Dimension LI
        {
            get { return LibraryUnits.Current.GetDimension("LI"); }
        }

        public static Dimension LI_PER_L2
        {
            get { return LibraryUnits.Current.GetDimension("LI_PER_L2"); }
        }

        /// <summary>
        /// Keys that start with the same letters are placed near each other, which keeps related
        /// entries together but does not affect lookup; position in the class has no meaning at run
        /// time.
        /// </summary>
        public static Dimension M
        {
            get { return LibraryUnits.Current.GetDimension("M"); }
        }

        public static Dimension M_L_PER_T
        {
            get { return LibraryUnits.Current.GetDimension("M_L_PER_T"); }
        }

        public static Dimension M_L_PER_T2
        {
            get { return LibraryUnits.Current.GetDimension("M_L_PER_T2"); }
        }

        /// <summary>
        /// Many keys differ by a single trailing token, as this one does from its neighbour above;
        /// copying an entry to make a new one needs the literal edited as well as the property
        /// name.
        /// </summary>
        public static Dimension M_L_PER_T2_EC
        {
            get { return LibraryUnits.Current.GetDimension("M_L_PER_T2_EC"); }
        }

        public static Dimension M_L_PER_T2_EC2
        {
            get { return LibraryUnits.Current.GetDimension("M_L_PER_T2_EC2"); }
        }

        public static Dimension M_L_PER_T2_PA
        {
            get { return LibraryUnits.Current.GetDimension("M_L_PER_T2_PA"); }
        }

        public static Dimension M_L_PER_T3
        {
            get { return LibraryUnits.Current.GetDimension("M_L_PER_T3"); }
        }

        public static Dimension M_L_PER_T3_EC
        {
            get { return LibraryUnits.Current.GetDimension("M_L_PER_T3_EC"); }
        }

        public static Dimension M_L_PER_T3_EC2
        {
            get { return LibraryUnits.Current.GetDimension("M_L_PER_T3_EC2"); }
        }

        public static Dimension M_L_PER_T3_K
        {
            get { return LibraryUnits.Current.GetDimension("M_L_PER_T3_K"); }
        }

        public static Dimension M_L2
        {
            get { return LibraryUnits.Current.GetDimension("M_L2"); }
        }

        public static Dimension M_L2_PER_T
        {
            get { return LibraryUnits.Current.GetDimension("M_L2_PER_T"); }
        }

        public static Dimension M_L2_PER_T2
        {
            get { return LibraryUnits.Current.GetDimension("M_L2_PER_T2"); }
        }

        public static Dimension M_L2_PER_T2_EC
        {
            get { return LibraryUnits.Current.GetDimension("M_L2_PER_T2_EC"); }
        }

        public static Dimension M_L2_PER_T2_EC2
        {
            get { return LibraryUnits.Current.GetDimension("M_L2_PER_T2_EC2"); }
        }

        public static Dimension M_L2_PER_T2_K
        {
            get { return LibraryUnits.Current.GetDimension("M_L2_PER_T2_K"); }
        }

        public static Dimension M_L2_PER_T2_K_MOL
        {
            get { return LibraryUnits.Current.GetDimension("M_L2_PER_T2_K_MOL"); }
        }

        public static Dimension M_L2_PER_T2_MOL
        {
            get { return LibraryUnits.Current.GetDimension("M_L2_PER_T2_MOL"); }
        }


        public static Dimension M_L2_PER_T2_PA
        {
            get { return LibraryUnits.Current.GetDimension("M_L2_PER_T2_PA"); }
        }

        public static Dimension M_L2_PER_T3
        {
            get { return LibraryUnits.Current.GetDimension("M_L2_PER_T3"); }
        }

        public static Dimension M_L2_PER_T3_EC
        {
            get { return LibraryUnits.Current.GetDimension("M_L2_PER_T3_EC"); }
        }

        public static Dimension M_L2_PER_T3_EC_K
        {
            get { return LibraryUnits.Current.GetDimension("M_L2_PER_T3_EC_K"); }
        }

        public static Dimension M_L2_PER_T3_EC2
        {
            get { return LibraryUnits.Current.GetDimension("M_L2_PER_T3_EC2"); }
        }

        public static Dimension M_L2_PER_T3_K
        {
            get { return LibraryUnits.Current.GetDimension("M_L2_PER_T3_K"); }
        }

        public static Dimension M_L2_PER_T3_SA
        {
            get { return LibraryUnits.Current.GetDimension("M_L2_PER_T3_SA"); }
        }

        public static Dimension M_L2_PER_T4
        {
            get { return LibraryUnits.Current.GetDimension("M_L2_PER_T4"); }
        }

        public static Dimension M_L3_PER_T2
        {
            get { return LibraryUnits.Current.GetDimension("M_L3_PER_T2"); }
        }

        public static Dimension M_L3_PER_T3_EC2
        {
            get { return LibraryUnits.Current.GetDimension("M_L3_PER_T3_EC2"); }
        }

        public static Dimension M_L4_PER_T2
        {
            get { return LibraryUnits.Current.GetDimension("M_L4_PER_T2"); }
        }

        public static Dimension M_L4_PER_T3
        {
            get { return LibraryUnits.Current.GetDimension("M_L4_PER_T3"); }
        }

        public static Dimension M_PER_L
        {
            get { return LibraryUnits.Current.GetDimension("M_PER_L"); }
        }

        public static Dimension M_PER_L_T
        {
            get { return LibraryUnits.Current.GetDimension("M_PER_L_T"); }
        }

        /// <summary>
        /// Whether two reads of the same property return the same object depends on GetDimension,
        /// so callers should not rely on reference identity unless that method guarantees it.
        /// </summary>
        public static Dimension M_PER_L_T2
        {
            get { return LibraryUnits.Current.GetDimension("M_PER_L_T2"); }
        }

        public static Dimension M_PER_L_T2_K
        {
            get { return LibraryUnits.Current.GetDimension("M_PER_L_T2_K"); }
        }

        public static Dimension M_PER_L_T3
        {
            get { return LibraryUnits.Current.GetDimension("M_PER_L_T3"); }
        }

        public static Dimension M_PER_L2
        {
            get { return LibraryUnits.Current.GetDimension("M_PER_L2"); }
        }

        public static Dimension M_PER_L2_T
        {
            get { return LibraryUnits.Current.GetDimension("M_PER_L2_T"); }
        }

        public static Dimension M_PER_L2_T2
        {
            get { return LibraryUnits.Current.GetDimension("M_PER_L2_T2"); }
        }

        public static Dimension M_PER_L3
        {
            get { return LibraryUnits.Current.GetDimension("M_PER_L3"); }
        }

        public static Dimension M_PER_L4_T
        {
            get { return LibraryUnits.Current.GetDimension("M_PER_L4_T"); }
        }

        public static Dimension M_PER_MOL
        {
            get { return LibraryUnits.Current.GetDimension("M_PER_MOL"); }
        }

        public static Dimension M_PER_T
        {
            get { return LibraryUnits.Current.GetDimension("M_PER_T"); }
        }

        public static Dimension M_PER_T2
        {
            get { return LibraryUnits.Current.GetDimension("M_PER_T2"); }
        }

        public static Dimension M_PER_T2_EC
        {
            get { return LibraryUnits.Current.GetDimension("M_PER_T2_EC"); }
        }

        public static Dimension M_PER_T3
        {
            get { return LibraryUnits.Current.GetDimension("M_PER_T3"); }
        }

        public static Dimension M_PER_T3_K
        {
            get { return LibraryUnits.Current.GetDimension("M_PER_T3_K"); }
        }

        public static Dimension M_PER_T3_SA
        {
            get { return LibraryUnits.Current.GetDimension("M_PER_T3_SA"); }
        }

        /// <summary>
        /// Digits in a key are ordinary characters of the literal; the class computes nothing from
        /// them and does no arithmetic on dimensions.
        /// </summary>
        public static Dimension M2_L4_PER_T6_EC2_K2
        {
            get { return LibraryUnits.Current.GetDimension("M2_L4_PER_T6_EC2_K2"); }
        }

        public static Dimension M2_PER_S2_K
        {
            get { return LibraryUnits.Current.GetDimension("M2_PER_S2_K"); }
        }

        public static Dimension MOL
        {
            get { return LibraryUnits.Current.GetDimension("MOL"); }
        }

        public static Dimension MOL_PER_L3
        {
            get { return LibraryUnits.Current.GetDimension("MOL_PER_L3"); }
        }

        public static Dimension MOL_PER_M
        {
            get { return LibraryUnits.Current.GetDimension("MOL_PER_M"); }
        }

        public static Dimension MOL_PER_T
        {
            get { return LibraryUnits.Current.GetDimension("MOL_PER_T"); }
        }

        /// <summary>
        /// ONE is fetched the same way as every other entry; the class gives it no special
        /// handling, so it too depends on the current library defining it.
        /// </summary>
        public static Dimension ONE
        {
            // Every member is static, so no instance is needed; the class is not marked static and
            // can still be instantiated, but an instance carries no state.
            get { return LibraryUnits.Current.GetDimension("ONE"); }
        }

        public static Dimension ONE_PER_K
        {
            get { return LibraryUnits.Current.GetDimension("ONE_PER_K"); }
        }

        public static Dimension ONE_PER_L
        {
            get { return LibraryUnits.Current.GetDimension("ONE_PER_L"); }
        }

        public static Dimension ONE_PER_L2
        {
            get { return LibraryUnits.Current.GetDimension("ONE_PER_L2"); }
        }

        public static Dimension ONE_PER_L2_T
        {
            get { return LibraryUnits.Current.GetDimension("ONE_PER_L2_T"); }
        }

        public static Dimension ONE_PER_L2_T_SA
        {
            get { return LibraryUnits.Current.GetDimension("ONE_PER_L2_T_SA"); }
        }

        public static Dimension ONE_PER_L3
        {
            get { return LibraryUnits.Current.GetDimension("ONE_PER_L3"); }
        }

        public static Dimension ONE_PER_L3_T
        {
            get { return LibraryUnits.Current.GetDimension("ONE_PER_L3_T"); }
        }

        public static Dimension ONE_PER_M
        {
            get { return LibraryUnits.Current.GetDimension("ONE_PER_M"); }
        }

        public static Dimension ONE_PER_T
        {
            get { return LibraryUnits.Current.GetDimension("ONE_PER_T"); }
        }

        public static Dimension ONE_PER_T_M
        {
            get { return LibraryUnits.Current.GetDimension("ONE_PER_T_M"); }
        }

        public static Dimension ONE_PER_T_SA
        {
            get { return LibraryUnits.Current.GetDimension("ONE_PER_T_SA"); }
        }

        /// <summary>
        /// Adding a dimension means adding one more property of this form with a key the library
        /// defines; nothing else in the class needs to change.
        /// </summary>
        public static Dimension PA
        {
            get { return LibraryUnits.Current.GetDimension("PA"); }
        }

        public static Dimension PA_PER_L
        {
            get { return LibraryUnits.Current.GetDimension("PA_PER_L"); }
        }

        public static Dimension PA_PER_T
        {
            get { return LibraryUnits.Current.GetDimension("PA_PER_T"); }
        }

        public static Dimension PA_PER_T2
        {
            get { return LibraryUnits.Current.GetDimension("PA_PER_T2"); }
        }

        public static Dimension QBRT_L_PER_T
        {
            // The key is not checked here; a misspelt literal still builds and only surfaces when
            // this getter runs and GetDimension handles the unknown name.
            get { return LibraryUnits.Current.GetDimension("QBRT_L_PER_T"); }
        }

        public static Dimension SA
        {
            get { return LibraryUnits.Current.GetDimension("SA"); }
        }

        public static Dimension SQRT_L_PER_T
        {
            get { return LibraryUnits.Current.GetDimension("SQRT_L_PER_T"); }
        }

        public static Dimension SQRT_L7_PER_SQRT_M
        {
            get { return LibraryUnits.Current.GetDimension("SQRT_L7_PER_SQRT_M"); }
        }

        /// <summary>
        /// Properties are evaluated only when read, so a key the library lacks has no effect until
        /// code actually reads that property.
        /// </summary>
        public static Dimension T
        {
            get { return LibraryUnits.Current.GetDimension("T"); }
        }

        public static Dimension T_EC
        {
            get { return LibraryUnits.Current.GetDimension("T_EC"); }
        }

        public static Dimension T_EC_PER_L2
        {
            get { return LibraryUnits.Current.GetDimension("T_EC_PER_L2"); }
        }

        public static Dimension T_EC_PER_L3
        {
            get { return LibraryUnits.Current.GetDimension("T_EC_PER_L3"); }
        }

        public static Dimension T_EC_PER_M
        {
            get { return LibraryUnits.Current.GetDimension("T_EC_PER_M"); }
        }

        public static Dimension T_EC_PER_MOL
        {
            get { return LibraryUnits.Current.GetDimension("T_EC_PER_MOL"); }
        }

        public static Dimension T_LF
        {
            get { return LibraryUnits.Current.GetDimension("T_LF"); }
        }

        public static Dimension T_LF_PER_L2
        {
            get { return LibraryUnits.Current.GetDimension("T_LF_PER_L2"); }
        }

        public static Dimension T_PER_L3_PA
        {
            get { return LibraryUnits.Current.GetDimension("T_PER_L3_PA"); }
        }

        /// <summary>
        /// Concurrency behaviour of these getters is whatever LibraryUnits.Current and GetDimension
        /// provide; the class adds no locking and keeps no shared state of its own.
        /// </summary>
        public static Dimension T2_EC_PER_M
        {
            get { return LibraryUnits.Current.GetDimension("T2_EC_PER_M"); }
        }

        public static Dimension T2_EC2_PER_M_L2
        {
            get { return LibraryUnits.Current.GetDimension("T2_EC2_PER_M_L2"); }
        }

        public static Dimension T2_PER_L2
        {
            get { return LibraryUnits.Current.GetDimension("T2_PER_L2"); }
        }

        public static Dimension T2_PER_M
        {
            get { return LibraryUnits.Current.GetDimension("T2_PER_M"); }
        }

        public static Dimension T2_PER_M_L2
        {
            get { return LibraryUnits.Current.GetDimension("T2_PER_M_L2"); }
        }

        public static Dimension T2_PER_M_L5
        {
            get { return LibraryUnits.Current.GetDimension("T2_PER_M_L5"); }
        }

        public static Dimension T2_PER_M_SA
        {
            get { return LibraryUnits.Current.GetDimension("T2_PER_M_SA"); }
        }

        public static Dimension T3_EC2_PER_M_L2
        {
            get { return LibraryUnits.Current.GetDimension("T3_EC2_PER_M_L2"); }
        }

        public static Dimension T3_EC2_PER_M_L3
        {
            get { return LibraryUnits.Current.GetDimension("T3_EC2_PER_M_L3"); }
        }

        public static Dimension T3_EC2_PER_M_MOL
        {
            get { return LibraryUnits.Current.GetDimension("T3_EC2_PER_M_MOL"); }
        }

        public static Dimension T3_K_PER_M
        {
            get { return LibraryUnits.Current.GetDimension("T3_K_PER_M"); }
        }

        public static Dimension T3_K_PER_M_L2
        {
            get { return LibraryUnits.Current.GetDimension("T3_K_PER_M_L2"); }
        }

        public static Dimension T3_LF_PER_M_L2
        {
            get { return LibraryUnits.Current.GetDimension("T3_LF_PER_M_L2"); }
        }

        public static Dimension T3_PER_M_L2
        {
            get { return LibraryUnits.Current.GetDimension("T3_PER_M_L2"); }
        }

        public static Dimension T4_EC2_PER_M
        {
            get { return LibraryUnits.Current.GetDimension("T4_EC2_PER_M"); }
        }

        public static Dimension T4_EC2_PER_M_L2
        {
            get { return LibraryUnits.Current.GetDimension("T4_EC2_PER_M_L2"); }
        }

        /// <summary>
        /// Since keys are looked up by string, the order of properties carries no meaning; a new
        /// entry can go anywhere, though keeping similar keys together eases search.
        /// </summary>
        public static Dimension T4_EC2_PER_M_L3
        {
            // Like every other entry, this returns whatever GetDimension gives for its key,
            // including its result for a key the current library lacks.
            get { return LibraryUnits.Current.GetDimension("T4_EC2_PER_M_L3"); }
        }
    }
}
