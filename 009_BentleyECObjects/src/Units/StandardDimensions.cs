using System.CodeDom.Compiler;


namespace Bentley.ECObjects.Units
    {
    [GeneratedCode ("blah","42.42")]
    public class StandardDimensions
        {
        public static Dimension EC { get { return UnitsLibrary.Current.GetDimension ("EC"); } }

        public static Dimension EC_L2 { get { return UnitsLibrary.Current.GetDimension ("EC_L2"); } }

        public static Dimension EC_PER_L { get { return UnitsLibrary.Current.GetDimension ("EC_PER_L"); } }

        public static Dimension EC_PER_L2 { get { return UnitsLibrary.Current.GetDimension ("EC_PER_L2"); } }

        public static Dimension EC_PER_L2_K2 { get { return UnitsLibrary.Current.GetDimension ("EC_PER_L2_K2"); } }

        public static Dimension EC_PER_M { get { return UnitsLibrary.Current.GetDimension ("EC_PER_M"); } }

        public static Dimension K { get { return UnitsLibrary.Current.GetDimension ("K"); } }

        public static Dimension K_PER_L { get { return UnitsLibrary.Current.GetDimension ("K_PER_L"); } }

        public static Dimension L { get { return UnitsLibrary.Current.GetDimension ("L"); } }

        public static Dimension L_K { get { return UnitsLibrary.Current.GetDimension ("L_K"); } }

        public static Dimension L_PER_M { get { return UnitsLibrary.Current.GetDimension ("L_PER_M"); } }

        public static Dimension L_PER_PA { get { return UnitsLibrary.Current.GetDimension ("L_PER_PA"); } }

        public static Dimension L_PER_T { get { return UnitsLibrary.Current.GetDimension ("L_PER_T"); } }

        public static Dimension L_PER_T_K { get { return UnitsLibrary.Current.GetDimension ("L_PER_T_K"); } }

        public static Dimension L_PER_T2 { get { return UnitsLibrary.Current.GetDimension ("L_PER_T2"); } }

        public static Dimension L_T_EC { get { return UnitsLibrary.Current.GetDimension ("L_T_EC"); } }

        public static Dimension L_T2_PER_M { get { return UnitsLibrary.Current.GetDimension ("L_T2_PER_M"); } }

        public static Dimension L2 { get { return UnitsLibrary.Current.GetDimension ("L2"); } }

        public static Dimension L2_PA_PER_M { get { return UnitsLibrary.Current.GetDimension ("L2_PA_PER_M"); } }

        public static Dimension L2_PA_PER_MOL { get { return UnitsLibrary.Current.GetDimension ("L2_PA_PER_MOL"); } }

        public static Dimension L2_PER_M { get { return UnitsLibrary.Current.GetDimension ("L2_PER_M"); } }

        public static Dimension L2_PER_MOL { get { return UnitsLibrary.Current.GetDimension ("L2_PER_MOL"); } }

        public static Dimension L2_PER_SA { get { return UnitsLibrary.Current.GetDimension ("L2_PER_SA"); } }

        public static Dimension L2_PER_T { get { return UnitsLibrary.Current.GetDimension ("L2_PER_T"); } }

        public static Dimension L2_PER_T2 { get { return UnitsLibrary.Current.GetDimension ("L2_PER_T2"); } }

        public static Dimension L2_PER_T2_K { get { return UnitsLibrary.Current.GetDimension ("L2_PER_T2_K"); } }

        public static Dimension L2_PER_T3 { get { return UnitsLibrary.Current.GetDimension ("L2_PER_T3"); } }

        public static Dimension L3 { get { return UnitsLibrary.Current.GetDimension ("L3"); } }

        public static Dimension L3_PER_M { get { return UnitsLibrary.Current.GetDimension ("L3_PER_M"); } }

        public static Dimension L3_PER_MOL { get { return UnitsLibrary.Current.GetDimension ("L3_PER_MOL"); } }

        public static Dimension L3_PER_T { get { return UnitsLibrary.Current.GetDimension ("L3_PER_T"); } }

        public static Dimension L3_PER_T_EC { get { return UnitsLibrary.Current.GetDimension ("L3_PER_T_EC"); } }

        public static Dimension L4 { get { return UnitsLibrary.Current.GetDimension ("L4"); } }

        public static Dimension L4_PER_T2 { get { return UnitsLibrary.Current.GetDimension ("L4_PER_T2"); } }

        public static Dimension L6 { get { return UnitsLibrary.Current.GetDimension ("L6"); } }

        public static Dimension LF { get { return UnitsLibrary.Current.GetDimension ("LF"); } }

        public static Dimension LF_PER_L2 { get { return UnitsLibrary.Current.GetDimension ("LF_PER_L2"); } }

        public static Dimension LI { get { return UnitsLibrary.Current.GetDimension ("LI"); } }

        public static Dimension LI_PER_L2 { get { return UnitsLibrary.Current.GetDimension ("LI_PER_L2"); } }

        public static Dimension M { get { return UnitsLibrary.Current.GetDimension ("M"); } }

        public static Dimension M_L_PER_T { get { return UnitsLibrary.Current.GetDimension ("M_L_PER_T"); } }

        public static Dimension M_L_PER_T2 { get { return UnitsLibrary.Current.GetDimension ("M_L_PER_T2"); } }

        public static Dimension M_L_PER_T2_EC { get { return UnitsLibrary.Current.GetDimension ("M_L_PER_T2_EC"); } }

        public static Dimension M_L_PER_T2_EC2 { get { return UnitsLibrary.Current.GetDimension ("M_L_PER_T2_EC2"); } }

        public static Dimension M_L_PER_T2_PA { get { return UnitsLibrary.Current.GetDimension ("M_L_PER_T2_PA"); } }

        public static Dimension M_L_PER_T3 { get { return UnitsLibrary.Current.GetDimension ("M_L_PER_T3"); } }

        public static Dimension M_L_PER_T3_EC { get { return UnitsLibrary.Current.GetDimension ("M_L_PER_T3_EC"); } }

        public static Dimension M_L_PER_T3_EC2 { get { return UnitsLibrary.Current.GetDimension ("M_L_PER_T3_EC2"); } }

        public static Dimension M_L_PER_T3_K { get { return UnitsLibrary.Current.GetDimension ("M_L_PER_T3_K"); } }

        public static Dimension M_L2 { get { return UnitsLibrary.Current.GetDimension ("M_L2"); } }

        public static Dimension M_L2_PER_T { get { return UnitsLibrary.Current.GetDimension ("M_L2_PER_T"); } }

        public static Dimension M_L2_PER_T2 { get { return UnitsLibrary.Current.GetDimension ("M_L2_PER_T2"); } }

        public static Dimension M_L2_PER_T2_EC { get { return UnitsLibrary.Current.GetDimension ("M_L2_PER_T2_EC"); } }

        public static Dimension M_L2_PER_T2_EC2 { get { return UnitsLibrary.Current.GetDimension ("M_L2_PER_T2_EC2"); } }

        public static Dimension M_L2_PER_T2_K { get { return UnitsLibrary.Current.GetDimension ("M_L2_PER_T2_K"); } }

        public static Dimension M_L2_PER_T2_K_MOL { get { return UnitsLibrary.Current.GetDimension ("M_L2_PER_T2_K_MOL"); } }

        public static Dimension M_L2_PER_T2_MOL { get { return UnitsLibrary.Current.GetDimension ("M_L2_PER_T2_MOL"); } }

        public static Dimension M_L2_PER_T2_PA { get { return UnitsLibrary.Current.GetDimension ("M_L2_PER_T2_PA"); } }

        public static Dimension M_L2_PER_T3 { get { return UnitsLibrary.Current.GetDimension ("M_L2_PER_T3"); } }

        public static Dimension M_L2_PER_T3_EC { get { return UnitsLibrary.Current.GetDimension ("M_L2_PER_T3_EC"); } }

        public static Dimension M_L2_PER_T3_EC_K { get { return UnitsLibrary.Current.GetDimension ("M_L2_PER_T3_EC_K"); } }

        public static Dimension M_L2_PER_T3_EC2 { get { return UnitsLibrary.Current.GetDimension ("M_L2_PER_T3_EC2"); } }

        public static Dimension M_L2_PER_T3_K { get { return UnitsLibrary.Current.GetDimension ("M_L2_PER_T3_K"); } }

        public static Dimension M_L2_PER_T3_SA { get { return UnitsLibrary.Current.GetDimension ("M_L2_PER_T3_SA"); } }

        public static Dimension M_L2_PER_T4 { get { return UnitsLibrary.Current.GetDimension ("M_L2_PER_T4"); } }

        public static Dimension M_L3_PER_T2 { get { return UnitsLibrary.Current.GetDimension ("M_L3_PER_T2"); } }

        public static Dimension M_L3_PER_T3_EC2 { get { return UnitsLibrary.Current.GetDimension ("M_L3_PER_T3_EC2"); } }

        public static Dimension M_L4_PER_T2 { get { return UnitsLibrary.Current.GetDimension ("M_L4_PER_T2"); } }

        public static Dimension M_L4_PER_T3 { get { return UnitsLibrary.Current.GetDimension ("M_L4_PER_T3"); } }

        public static Dimension M_PER_L { get { return UnitsLibrary.Current.GetDimension ("M_PER_L"); } }

        public static Dimension M_PER_L_T { get { return UnitsLibrary.Current.GetDimension ("M_PER_L_T"); } }

        public static Dimension M_PER_L_T2 { get { return UnitsLibrary.Current.GetDimension ("M_PER_L_T2"); } }

        public static Dimension M_PER_L_T2_K { get { return UnitsLibrary.Current.GetDimension ("M_PER_L_T2_K"); } }

        public static Dimension M_PER_L_T3 { get { return UnitsLibrary.Current.GetDimension ("M_PER_L_T3"); } }

        public static Dimension M_PER_L2 { get { return UnitsLibrary.Current.GetDimension ("M_PER_L2"); } }

        public static Dimension M_PER_L2_T { get { return UnitsLibrary.Current.GetDimension ("M_PER_L2_T"); } }

        public static Dimension M_PER_L2_T2 { get { return UnitsLibrary.Current.GetDimension ("M_PER_L2_T2"); } }

        public static Dimension M_PER_L3 { get { return UnitsLibrary.Current.GetDimension ("M_PER_L3"); } }

        public static Dimension M_PER_L4_T { get { return UnitsLibrary.Current.GetDimension ("M_PER_L4_T"); } }

        public static Dimension M_PER_MOL { get { return UnitsLibrary.Current.GetDimension ("M_PER_MOL"); } }

        public static Dimension M_PER_T { get { return UnitsLibrary.Current.GetDimension ("M_PER_T"); } }

        public static Dimension M_PER_T2 { get { return UnitsLibrary.Current.GetDimension ("M_PER_T2"); } }

        public static Dimension M_PER_T2_EC { get { return UnitsLibrary.Current.GetDimension ("M_PER_T2_EC"); } }

        public static Dimension M_PER_T3 { get { return UnitsLibrary.Current.GetDimension ("M_PER_T3"); } }

        public static Dimension M_PER_T3_K { get { return UnitsLibrary.Current.GetDimension ("M_PER_T3_K"); } }

        public static Dimension M_PER_T3_SA { get { return UnitsLibrary.Current.GetDimension ("M_PER_T3_SA"); } }

        public static Dimension M2_L4_PER_T6_EC2_K2 { get { return UnitsLibrary.Current.GetDimension ("M2_L4_PER_T6_EC2_K2"); } }

        public static Dimension MOL { get { return UnitsLibrary.Current.GetDimension ("MOL"); } }

        public static Dimension MOL_PER_L3 { get { return UnitsLibrary.Current.GetDimension ("MOL_PER_L3"); } }

        public static Dimension MOL_PER_M { get { return UnitsLibrary.Current.GetDimension ("MOL_PER_M"); } }

        public static Dimension MOL_PER_T { get { return UnitsLibrary.Current.GetDimension ("MOL_PER_T"); } }

        public static Dimension ONE { get { return UnitsLibrary.Current.GetDimension ("ONE"); } }

        public static Dimension ONE_PER_K { get { return UnitsLibrary.Current.GetDimension ("ONE_PER_K"); } }

        public static Dimension ONE_PER_L { get { return UnitsLibrary.Current.GetDimension ("ONE_PER_L"); } }

        public static Dimension ONE_PER_L2 { get { return UnitsLibrary.Current.GetDimension ("ONE_PER_L2"); } }

        public static Dimension ONE_PER_L2_T { get { return UnitsLibrary.Current.GetDimension ("ONE_PER_L2_T"); } }

        public static Dimension ONE_PER_L2_T_SA { get { return UnitsLibrary.Current.GetDimension ("ONE_PER_L2_T_SA"); } }

        public static Dimension ONE_PER_L3 { get { return UnitsLibrary.Current.GetDimension ("ONE_PER_L3"); } }

        public static Dimension ONE_PER_L3_T { get { return UnitsLibrary.Current.GetDimension ("ONE_PER_L3_T"); } }

        public static Dimension ONE_PER_M { get { return UnitsLibrary.Current.GetDimension ("ONE_PER_M"); } }

        public static Dimension ONE_PER_T { get { return UnitsLibrary.Current.GetDimension ("ONE_PER_T"); } }

        public static Dimension ONE_PER_T_M { get { return UnitsLibrary.Current.GetDimension ("ONE_PER_T_M"); } }

        public static Dimension ONE_PER_T_SA { get { return UnitsLibrary.Current.GetDimension ("ONE_PER_T_SA"); } }

        public static Dimension PA { get { return UnitsLibrary.Current.GetDimension ("PA"); } }

        public static Dimension PA_PER_L { get { return UnitsLibrary.Current.GetDimension ("PA_PER_L"); } }

        public static Dimension PA_PER_T { get { return UnitsLibrary.Current.GetDimension ("PA_PER_T"); } }

        public static Dimension PA_PER_T2 { get { return UnitsLibrary.Current.GetDimension ("PA_PER_T2"); } }

        public static Dimension QBRT_L_PER_T { get { return UnitsLibrary.Current.GetDimension ("QBRT_L_PER_T"); } }

        public static Dimension SA { get { return UnitsLibrary.Current.GetDimension ("SA"); } }

        public static Dimension SQRT_L_PER_T { get { return UnitsLibrary.Current.GetDimension ("SQRT_L_PER_T"); } }

        public static Dimension SQRT_L7_PER_SQRT_M { get { return UnitsLibrary.Current.GetDimension ("SQRT_L7_PER_SQRT_M"); } }

        public static Dimension T { get { return UnitsLibrary.Current.GetDimension ("T"); } }

        public static Dimension T_EC { get { return UnitsLibrary.Current.GetDimension ("T_EC"); } }

        public static Dimension T_EC_PER_L2 { get { return UnitsLibrary.Current.GetDimension ("T_EC_PER_L2"); } }

        public static Dimension T_EC_PER_L3 { get { return UnitsLibrary.Current.GetDimension ("T_EC_PER_L3"); } }

        public static Dimension T_EC_PER_M { get { return UnitsLibrary.Current.GetDimension ("T_EC_PER_M"); } }

        public static Dimension T_EC_PER_MOL { get { return UnitsLibrary.Current.GetDimension ("T_EC_PER_MOL"); } }

        public static Dimension T_LF { get { return UnitsLibrary.Current.GetDimension ("T_LF"); } }

        public static Dimension T_LF_PER_L2 { get { return UnitsLibrary.Current.GetDimension ("T_LF_PER_L2"); } }

        public static Dimension T_PER_L3_PA { get { return UnitsLibrary.Current.GetDimension ("T_PER_L3_PA"); } }

        public static Dimension T2_EC_PER_M { get { return UnitsLibrary.Current.GetDimension ("T2_EC_PER_M"); } }

        public static Dimension T2_EC2_PER_M_L2 { get { return UnitsLibrary.Current.GetDimension ("T2_EC2_PER_M_L2"); } }

        public static Dimension T2_PER_L2 { get { return UnitsLibrary.Current.GetDimension ("T2_PER_L2"); } }

        public static Dimension T2_PER_M { get { return UnitsLibrary.Current.GetDimension ("T2_PER_M"); } }

        public static Dimension T2_PER_M_L2 { get { return UnitsLibrary.Current.GetDimension ("T2_PER_M_L2"); } }

        public static Dimension T2_PER_M_L5 { get { return UnitsLibrary.Current.GetDimension ("T2_PER_M_L5"); } }

        public static Dimension T2_PER_M_SA { get { return UnitsLibrary.Current.GetDimension ("T2_PER_M_SA"); } }

        public static Dimension T3_EC2_PER_M_L2 { get { return UnitsLibrary.Current.GetDimension ("T3_EC2_PER_M_L2"); } }

        public static Dimension T3_EC2_PER_M_L3 { get { return UnitsLibrary.Current.GetDimension ("T3_EC2_PER_M_L3"); } }

        public static Dimension T3_EC2_PER_M_MOL { get { return UnitsLibrary.Current.GetDimension ("T3_EC2_PER_M_MOL"); } }

        public static Dimension T3_K_PER_M { get { return UnitsLibrary.Current.GetDimension ("T3_K_PER_M"); } }

        public static Dimension T3_K_PER_M_L2 { get { return UnitsLibrary.Current.GetDimension ("T3_K_PER_M_L2"); } }

        public static Dimension T3_LF_PER_M_L2 { get { return UnitsLibrary.Current.GetDimension ("T3_LF_PER_M_L2"); } }

        public static Dimension T3_PER_M_L2 { get { return UnitsLibrary.Current.GetDimension ("T3_PER_M_L2"); } }

        public static Dimension T4_EC2_PER_M { get { return UnitsLibrary.Current.GetDimension ("T4_EC2_PER_M"); } }

        public static Dimension T4_EC2_PER_M_L2 { get { return UnitsLibrary.Current.GetDimension ("T4_EC2_PER_M_L2"); } }

        public static Dimension T4_EC2_PER_M_L3 { get { return UnitsLibrary.Current.GetDimension ("T4_EC2_PER_M_L3"); } }
        }
    }
