/*
 * Declares the section code letters and the notching tool kinds; for each, the first member
 * (Undefined, NotSet) is the default value.
 */
using AC.DSTV;
using TALLENEX.StruCam;
using ObteVel.Interfaces;
using ObteVel.Enums;



namespace ObteVel
{
    public enum FaceCodes
    {
        Undefined,
        I,
        U,
        L,
        X,
        F,
        Q,
        P
    }

    public enum NotchingTool
    {
        NotSet,
        Triangular,
        Rectangular
    }

}
