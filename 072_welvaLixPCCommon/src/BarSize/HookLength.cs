/*
 * Carries one hook-length record: the keys of the bar size, building code, category and hook
 * degree it belongs to, plus heavy and light pairs for hook length, J and H references, schedule
 * values and pin sizes. Values are read through public get-only properties, while writes go
 * through the explicit IHookLengthCreateModify implementation, so a caller must hold the object as
 * that interface to change it. Instances are built from a typed tasEnvHookLgthRow or from one of
 * two positional constructors, and HookLengthCollection selects among them by BarSzKey, CtgKey and
 * HookDegKey.
 */
namespace welvaLix.PC.Common.BarSize
{
    public class HookLength : IHookLengthCreateModify
    {
        #region  Attributes

        /// <summary>
        /// Key of the bar size. Together with CtgKey and HookDegKey it is what
        /// HookLengthCollection.HookLength matches on, while Find uses only CtgKey and HookDegKey.
        /// </summary>
        private int m_BarSzKey;
        private int m_BldgCodeKey;
        private int m_CtgKey;
        private string m_MatTypeID;
        private string m_StdUnitID;
        private int m_HookDegKey;
        private string m_HookDegID;
        /// <summary>
        /// Each measure below comes as a Hvy and Lgt pair; HookLengthCollection.HookLength returns
        /// HookLgthLgt for "l" and HookLgthHvy for anything else.
        /// </summary>
        private int m_HookLgthHvy;
        private int m_HookLgthLgt;
        private int m_HookJRefHvy;
        private int m_HookJRefLgt;
        private int m_HookHRefHvy;
        private int m_HookHRefLgt;
        /// <summary>
        /// Schedule values are never read from a data row; only the seventeen-argument constructor
        /// and the interface setters give them anything other than 0.
        /// </summary>
        private int m_HookSchedValueHvy;
        private int m_HookSchedValueLgt;
        private int m_PinSzHvy;
        private int m_PinSzLgt;
        #endregion // Attributes

        #region Constructors
        /// <summary>
        /// Keys start at -1, text at an empty string and every measure at 0. Each other constructor
        /// chains here first, so any field it does not assign keeps these values.
        /// </summary>
        public HookLength()
        {
            this.m_BarSzKey = -1;
            this.m_BldgCodeKey = -1;
            this.m_CtgKey = -1;
            this.m_MatTypeID = "";
            this.m_StdUnitID = "";
            this.m_HookDegKey = -1;
            this.m_HookDegID = "";
            this.m_HookLgthHvy = 0;
            this.m_HookLgthLgt = 0;
            this.m_HookJRefHvy = 0;
            this.m_HookJRefLgt = 0;
            this.m_HookHRefHvy = 0;
            this.m_HookHRefLgt = 0;
            this.m_HookSchedValueHvy = 0;
            this.m_HookSchedValueLgt = 0;
            this.m_PinSzHvy = 0;
            this.m_PinSzLgt = 0;

        }

        /// <summary>
        /// Copies keys, hook degree, lengths and references from the row. Schedule values are set
        /// to 0 and pin sizes are not read, so both pairs stay 0.
        /// </summary>
        public HookLength(welvaLix.PC.Common.Barsize.DAL.BarSizeDataSet.tasEnvHookLgthRow data) : this()
        {
            this.m_BarSzKey = data.BarSzKey;
            this.m_BldgCodeKey = data.BldgCodeKey;
            this.m_CtgKey = data.CtgKey;
            this.m_MatTypeID = data.MatTypeID;
            this.m_StdUnitID = data.StdUnitID;

            this.m_HookDegKey = data.HookDegKey;
            this.m_HookDegID = data.HookDegID;
            this.m_HookLgthHvy = data.HookLgthHvy;
            this.m_HookLgthLgt = data.HookLgthLgt;
            this.m_HookJRefHvy = data.HookJRefHvy;
            this.m_HookJRefLgt = data.HookJRefLgt;
            this.m_HookHRefHvy = data.HookHRefHvy;
            this.m_HookHRefLgt = data.HookHRefLgt;
            this.m_HookSchedValueHvy = 0;
            this.m_HookSchedValueLgt = 0;
        }

        /// <summary>
        /// This positional form has no schedule values; those two fields are forced to 0 after all
        /// fifteen arguments are stored.
        /// </summary>
        public HookLength (int inBarSzKey, 
                            int inBldgCodeKey, 
                            int inCtgKey,
                            string inMatTypeID,
                            string inStdUnitID,
                            int inHookDegKey,
                            string inHookDegID,
                            int inHookLgthHvy,
                            int inHookLgthLgt, 
                            int inHookJRefHvy, 
                            int inHookJRefLgt, 
                            int inHookHRefHvy, 
                            int inHookHRefLgt,  
                            int inPinSzHvy, 
                            int inPinSzLgt) : this()
        {
            this.m_BarSzKey = inBarSzKey;
            this.m_BldgCodeKey = inBldgCodeKey;
            this.m_CtgKey = inCtgKey;
            this.m_MatTypeID = inMatTypeID;
            this.m_StdUnitID = inStdUnitID;
            this.m_HookDegKey = inHookDegKey;
            this.m_HookDegID = inHookDegID;
            this.m_HookLgthHvy = inHookLgthHvy;
            this.m_HookLgthLgt = inHookLgthLgt;
            this.m_HookJRefHvy = inHookJRefHvy;
            this.m_HookJRefLgt = inHookJRefLgt;
            this.m_HookHRefHvy = inHookHRefHvy;
            this.m_HookHRefLgt = inHookHRefLgt;
            this.m_PinSzHvy = inPinSzHvy;
            this.m_PinSzLgt = inPinSzLgt;
            this.m_HookSchedValueHvy = 0;
            this.m_HookSchedValueLgt = 0;
        }
        /// <summary>
        /// In this full positional form the schedule pair comes before the pin-size pair, unlike
        /// the field order. Because all of them are int, swapping the two pairs still compiles.
        /// </summary>
        public HookLength(int inBarSzKey,
                            int inBldgCodeKey,
                            int inCtgKey,
                            string inMatTypeID,
                            string inStdUnitID,
                            int inHookDegKey,
                            string inHookDegID,
                            int inHookLgthHvy,
                            int inHookLgthLgt,
                            int inHookJRefHvy,
                            int inHookJRefLgt,
                            int inHookHRefHvy,
                            int inHookHRefLgt,
                            int inHookSchedValueHvy,
                            int inHookSchedValueLgt,
                            int inPinSzHvy, 
                            int inPinSzLgt) : this()
        {
            this.m_BarSzKey = inBarSzKey;
            this.m_BldgCodeKey = inBldgCodeKey;
            this.m_CtgKey = inCtgKey;
            this.m_MatTypeID = inMatTypeID;
            this.m_StdUnitID = inStdUnitID;

            this.m_HookDegKey = inHookDegKey;
            this.m_HookDegID = inHookDegID;
            this.m_HookLgthHvy = inHookLgthHvy;
            this.m_HookLgthLgt = inHookLgthLgt;
            this.m_HookJRefHvy = inHookJRefHvy;
            this.m_HookJRefLgt = inHookJRefLgt;
            this.m_HookHRefHvy = inHookHRefHvy;
            this.m_HookHRefLgt = inHookHRefLgt;
            
            this.m_PinSzHvy = inPinSzHvy;
            this.m_PinSzLgt = inPinSzLgt;
             
            this.m_HookSchedValueHvy = inHookSchedValueHvy;
            this.m_HookSchedValueLgt = inHookSchedValueLgt;
        }
        #endregion // Constructors

        #region Properties
        /// <summary>
        /// Read-only to ordinary callers; the explicit interface member below is the only setter.
        /// </summary>
        public int BarSzKey
        {
            get { return this.m_BarSzKey; }
        }

        /// <summary>
        /// Reachable only through an IHookLengthCreateModify reference. The getter defers to the
        /// public property, so both always return the same value.
        /// </summary>
        int IHookLengthCreateModify .  BarSzKey
        {
            get { return this.BarSzKey; }
            set { this.m_BarSzKey = (int)value; }
        }

        public int BldgCodeKey
        {
            get { return this.m_BldgCodeKey; }
        }

        int 
            IHookLengthCreateModify.BldgCodeKey
        {
            get { return this.BldgCodeKey; }
            set { this.m_BldgCodeKey = (int)value; }
        }

        public  int CtgKey
        {
            get { return this.m_CtgKey; }
        }

        int IHookLengthCreateModify.CtgKey
        {
            get { return this.CtgKey; }
            set { this.m_CtgKey = (int)value; }
        }

        /// <summary>
        /// Defaults to an empty string from the parameterless constructor until a constructor
        /// argument, data row or interface setter supplies a value.
        /// </summary>
        public  string MatTypeID
        {
            get { return this.m_MatTypeID; }
        }

        string 
            IHookLengthCreateModify.MatTypeID
        {
            get { return this.MatTypeID; }
            set { this.m_MatTypeID = (string)value; }
        }

        public string StdUnitID
        {
            get { return this.m_StdUnitID; }
        }

        string 
            IHookLengthCreateModify.StdUnitID
        {
            get { return this.StdUnitID; }
            set { this.m_StdUnitID = (string)value; }
        }
        /// <summary>
        /// Key of the hook degree, while HookDegID holds its text identifier. The two are stored
        /// independently and no check ties them together.
        /// </summary>
        public int HookDegKey
        {
            get { return this.m_HookDegKey; }
        }
    
        int 
            IHookLengthCreateModify.HookDegKey
        {
            get { return this.HookDegKey; }
            set { this.m_HookDegKey = (int)value; }
        }
        public string HookDegID
        {
            get { return this.m_HookDegID; }
        }

        string 
            IHookLengthCreateModify.HookDegID
        {
            get { return this.HookDegID; }
            set { this.m_HookDegID = (string)value; }
        }
        /// <summary>
        /// Heavy hook length, which HookLengthCollection.HookLength returns for any HvyOrLgt other
        /// than "l" or "L".
        /// </summary>
        public int HookLgthHvy
        {
            get { return this.m_HookLgthHvy; }
        }

        int 
            IHookLengthCreateModify.HookLgthHvy
        {
            get { return this.HookLgthHvy; }
            set { this.m_HookLgthHvy = (int)value; }
        }
        /// <summary>
        /// Light hook length, which HookLengthCollection.HookLength returns when HvyOrLgt is "l" or
        /// "L".
        /// </summary>
        public int HookLgthLgt
        {
            get { return this.m_HookLgthLgt; }
        }

        int IHookLengthCreateModify.HookLgthLgt
        {
            get { return this.HookLgthLgt; }
            set { this.m_HookLgthLgt = (int)value; }
        }
        public int HookJRefHvy
        {
            get { return this.m_HookJRefHvy; }
        }
        /// <summary>
        /// From here on the interface getters read the fields directly instead of going through the
        /// public properties; the value returned is the same.
        /// </summary>
        int IHookLengthCreateModify.HookJRefHvy
        {
            get { return this.m_HookJRefHvy; }
            set { this.m_HookJRefHvy = (int)value; }
        }
        public int HookJRefLgt
        {
            get { return this.m_HookJRefLgt; }
        }
        int 
            IHookLengthCreateModify.HookJRefLgt
        {
            get { return this.m_HookJRefLgt; }
            set { this.m_HookJRefLgt = (int)value; }
        }
        public int HookHRefHvy
        {
            get { return this.m_HookHRefHvy; }
        }
        int 
            IHookLengthCreateModify.HookHRefHvy
        {
            get { return this.m_HookHRefHvy; }
            set { this.m_HookHRefHvy = (int)value; }
        }
        public int HookHRefLgt
        {
            get { return this.m_HookHRefLgt; }
        }
        int IHookLengthCreateModify.HookHRefLgt
        {
            get { return this.m_HookHRefLgt; }
            set { this.m_HookHRefLgt = (int)value; }
        }
        public int HookSchedValueHvy
        {
            get { return this.m_HookSchedValueHvy; }
        }
        
        int 
            IHookLengthCreateModify.HookSchedValueHvy
        {
            get { return this.m_HookSchedValueHvy; }
            set { this.m_HookSchedValueHvy = (int)value; }
        }

        public int HookSchedValueLgt
        {
            get { return this.m_HookSchedValueLgt; }
        }

        int
            IHookLengthCreateModify.HookSchedValueLgt
        {
            get { return this.m_HookSchedValueLgt; }
            set { this.m_HookSchedValueLgt = (int)value; }
        }
        /// <summary>
        /// Stays 0 when the object is built from a data row, because that constructor does not copy
        /// pin sizes.
        /// </summary>
        public int PinSzHvy
        {
            get { return this.m_PinSzHvy; }

        }
        int IHookLengthCreateModify.PinSzHvy
        {
            get { return this.m_PinSzHvy; }
            set { this.m_PinSzHvy = (int)value; }
        }
        
        public int PinSzLgt
        {
            get { return this.m_PinSzLgt; }

        }

        int IHookLengthCreateModify.PinSzLgt
        {
            get { return this.m_PinSzLgt; }
            set { this.m_PinSzLgt = (int)value; }
        }
#endregion  // Properties
        #region Methods

        /***********************************************************************
        '
        ' FUNCTION:
        '
        ' DESCRIPTION: IHookLengthCreateModify.Save
        '
        **********************************************************************/
        bool IHookLengthCreateModify.Save()
        {
            Microsoft.VisualBasic.Interaction.MsgBox(
                "This function has not yet been implemented",
                Microsoft.VisualBasic.MsgBoxStyle.OkOnly,
                null);

            return false;
        }
#endregion // Methods
    }
}
