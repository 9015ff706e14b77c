namespace Bentley.DgnPlatformNET
    {
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Managed enumerator that wraps the Bentley::DgnPlatform::StandardUnitDefinitionEnumerator native class.
    /// </summary>
    public partial class StandardUnitDefinitionEnumerator : System.Collections.Generic.IEnumerator<UnitDefinition>
        {
        /// <summary>
        /// Filter passed to the collection; it is stored unchanged and nothing in this type reads
        /// it apart from the constructor.
        /// </summary>
        private UnitIteratorOptions     m_options;
        /// <summary>
        /// Position in the standard unit table. -1 means iteration has not started, so the first
        /// advance lands on index 0.
        /// </summary>
        private int                     m_standardTableIndex;
        /// <summary>
        /// Stays null until the enumerator is positioned on an entry; Current returns this field
        /// directly and can therefore be null before the first advance or after a Reset.
        /// </summary>
        private UnitDefinition          m_currentMember;

        private UnitDefinition GetMember()
            {
            return m_currentMember;
            }

        /// <summary>
        /// Only the collection creates these. Each call to GetEnumerator gets a fresh enumerator at
        /// position -1, so separate foreach loops never share state.
        /// </summary>
        internal StandardUnitDefinitionEnumerator (UnitIteratorOptions options)
            {
            m_options = options;
            m_standardTableIndex = -1;
            m_currentMember = null;
            }

        /// <summary>
        /// Implements IEnumerator.Reset for a StandardUnitDefinitionEnumerator.
        /// </summary>
        public virtual void Reset()
            {
            // Must match the constructor's start state exactly. Otherwise a reset enumerator would
            // skip or repeat the first standard unit.
            m_standardTableIndex = -1;
            m_currentMember = null;
            }

        object System.Collections.IEnumerator.Current
            {
            get { return this.GetMember(); }
            }

        /// <summary>
        /// Implements IEnumerator.Current for a StandardUnitDefinitionEnumerator.
        /// </summary>
        public virtual UnitDefinition Current
            {
            get { return this.GetMember(); }
            }

        /// <summary>
        /// This enumerator holds no resources of its own, so there is nothing to release. The flag
        /// is marshalled as a one-byte bool.
        /// </summary>
        protected virtual void Dispose ([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
            }

        public void Dispose()
            {
            // SuppressFinalize follows the standard dispose pattern. This type declares no
            // finalizer, so it has no other effect here.
            Dispose (true);
            System.GC.SuppressFinalize (this);
            }
        }

    /// <summary>
    /// Managed collection class that wraps the Bentley.DgnPlatform.StandardUnitDefinitionIterator native class
    /// </summary>
    public class StandardUnitCollection : System.Collections.Generic.IEnumerable<UnitDefinition>
        {
        UnitIteratorOptions m_options;

        /// <summary>
        /// Initializes a new instance of the StandardUnitCollection class.
        /// </summary>
        /// <param name="options">The options</param>
        /// <seealso cref="StandardUnitDefinitionEnumerator"/>
        public StandardUnitCollection (UnitIteratorOptions options)
            {
            // Every enumerator created later receives this same options reference. Changing the
            // options after construction affects enumerators that have not been created yet.
            m_options = options;
            }

        /// <summary>
        /// The non-generic IEnumerable path goes through here, so both foreach forms yield the same
        /// sequence.
        /// </summary>
        public virtual System.Collections.IEnumerator RawGetEnumerator()
            {
            return (System.Collections.IEnumerator) this.GetEnumerator();
            }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return this.RawGetEnumerator();
            }

        /// <summary>
        /// Implements IEnumerable.GetEnumerator for a StandardUnitCollection.
        /// </summary>
        public virtual System.Collections.Generic.IEnumerator<UnitDefinition> GetEnumerator()
            {
            return new StandardUnitDefinitionEnumerator (m_options);
            }
        }

    /// <summary>
    /// Managed enumerator that wraps the Bentley::DgnPlatform::UserUnitDefinitionEnumerator native class.
    /// </summary>
    public partial class UserUnitDefinitionEnumerator : System.Collections.Generic.IEnumerator<UnitDefinition>
        {
        private UnitIteratorOptions     m_options;
        /// <summary>
        /// Position in the user unit table, separate from the standard table. -1 means not started.
        /// </summary>
        private int                     m_userTableIndex;
        private UnitDefinition          m_currentMember;

        private UnitDefinition GetMember()
            {
            return m_currentMember;
            }

        internal UserUnitDefinitionEnumerator (UnitIteratorOptions options)
            {
            m_options = options;
            // Same start state as Reset below. Keep the two in step.
            m_userTableIndex = -1;
            m_currentMember = null;
            }

        /// <summary>
        /// Implements IEnumerator.Reset for a UserUnitDefinitionEnumerator.
        /// </summary>
        public virtual void Reset()
            {
            m_userTableIndex = -1;
            m_currentMember = null;
            }

        object System.Collections.IEnumerator.Current
            {
            get { return this.GetMember(); }
            }

        /// <summary>
        /// Implements IEnumerator.Current for a UserUnitDefinitionEnumerator.
        /// </summary>
        public virtual UnitDefinition Current
            {
            get { return this.GetMember(); }
            }

        protected virtual void Dispose ([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
            {
            }

        public void Dispose()
            {
            Dispose (true);
            System.GC.SuppressFinalize (this);
            }
        }

    /// <summary>
    /// Managed collection class that wraps the Bentley.DgnPlatform.UserUnitDefinitionIterator native class.
    /// </summary>
    public class UserUnitCollection : System.Collections.Generic.IEnumerable<UnitDefinition>
        {
        UnitIteratorOptions m_options;

        /// <summary>
        /// Initializes an instance of a UserUnitCollection.
        /// </summary>
        public UserUnitCollection (UnitIteratorOptions options)
            {
            m_options = options;
            }

        public virtual System.Collections.IEnumerator RawGetEnumerator()
            {
            return (System.Collections.IEnumerator) this.GetEnumerator();
            }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return this.RawGetEnumerator();
            }

        /// <summary>
        /// Implements IEnumerable.GetEnumerator for a UserUnitCollection.
        /// </summary>
        public virtual System.Collections.Generic.IEnumerator<UnitDefinition> GetEnumerator()
            {
            return new UserUnitDefinitionEnumerator (m_options);
            }
        }

    /// <summary>
    /// Managed structure that wraps the Bentley::DgnPlatform::UnitSystemMask native class.
    /// </summary>
    public partial struct UnitSystemMask
        {
        /// <summary>
        /// One byte holds the unit-system bits, so at most eight systems can be represented.
        /// </summary>
        private byte m_mask;

        private static Bentley.DgnPlatform.UnitSystem SystemToNative (UnitSystem managed)
            {
            // A direct cast. The managed UnitSystem values must keep the same numbers as the
            // native enum.
            return (Bentley.DgnPlatform.UnitSystem) managed;
            }

        internal UnitSystemMask (byte mask)
            {
            m_mask = mask;
            }

        /// <summary>
        /// Copies the native mask's byte into this struct. After that the struct does not refer
        /// back to the native object.
        /// </summary>
        internal unsafe UnitSystemMask (Bentley.DgnPlatform.UnitSystemMask* native)
            {
            m_mask = Module1.dix (native);
            }

        internal void Init (byte mask)
            {
            m_mask = mask;
            }

        internal unsafe void Init (Bentley.DgnPlatform.UnitSystemMask* native)
            {
            m_mask = Module1.dix (native);
            }

        /// <summary>
        /// The getter writes this mask into the caller's native buffer and returns the same
        /// pointer. The caller owns that buffer and it must stay valid.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName ("Native")]
        internal unsafe Bentley.DgnPlatform.UnitSystemMask* this [Bentley.DgnPlatform.UnitSystemMask* a]
            {
            get
                {
                Module1.lwk (a, m_mask);
                return a;
                }
            }
        }

    /// <summary>
    /// Managed structure that wraps the Bentley::DgnPlatform::ScaleDefinition native class.
    ///
    ///  The ScaleDefinition structure defines a scale factor. A scale factor is defined by a prescale and postscale value. The prescale is a scale
    ///  factor that is applied before transformation to view coordinates while the postscale is applied after transformation to view coordinates.
    ///  Scales are typically used to convert the Master Units of your design file to another unit system or possibly an adjustment made for paper.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The 'Self' member determines whether the <see cref="Prescale"/> or <see cref="Postscale"/> value is applied by default.
    /// The 'Self' member is deprecated now and the <see cref="SetPrescale"/> and <see cref="SetPostscale"/> member should be used to determine
    /// which is applied.
    /// </para>
    /// </remarks>
    /// <seealso cref="Bentley.DgnPlatformNET.ScaleCollection"/>
    /// <seealso cref="Bentley.DgnPlatformNET.DgnFileSettings.GetScales"/>
    ///<ingroup Units_and_Scales>sealed</ingroup>
    public partial class ScaleDefinition
        {
        /// <summary>
        /// Scale fields are plain managed copies. Changing them does not touch any native
        /// ScaleDefinition.
        /// </summary>
        private string m_name;
        private double m_prescale;
        private double m_postscale;
        private UnitSystemMask m_systems;       //  Compatible Unit Types

        /// <summary>
        /// All four values go through Init, so the constructor and a later Init call leave the
        /// object in the same state.
        /// </summary>
        public ScaleDefinition (string name, double prescale, double postscale, UnitSystemMask sys)
            {
            Init (name, prescale, postscale, sys);
            }

        public ScaleDefinition ()
            {
            // A default-constructed scale starts invalid. Callers fill it with Init or the
            // property setters before use.
            SetInvalid();
            }

        internal unsafe ScaleDefinition (Bentley.DgnPlatform.ScaleDefinition* peer)
            {
            InitFromPeer (peer);
            }

        /// <summary>
        ///
        /// The Unit Systems that the unit type is acceptable in.
        /// <para>If the unit systems bits are non-zero, the unit must be of the unit type indicated and any
        /// included unit systems must be set.  This is used to determine if a specific unit is allowed
        /// in the current project unit systems.</para>
        ///
        /// <para>If the unit systems bits are clear, the unit must be of the unit type indicated. This means that the unit
        /// is allowed in any unit-system, but only when the unit system is not set to one that disallows that type
        /// Some units types like Time and Angle do not belong to a specific unit system so are always allowed.</para>
        ///
        /// <para>DO NOT SET THIS DIRECTLY. Use the methods below </para>
        /// </summary>
        public UnitSystemMask UnitSystems
            {
            get { return m_systems; }
            // Replaces the whole mask with no checks, despite the summary's advice.
            set { m_systems = value; }
            }

        /// <summary>
        /// Gets or sets the prescale value.
        /// </summary>
        /// <remarks>
        /// 'Self' determines which one is applied - use 'SetPrescale'
        /// </remarks>
        public double Prescale
            {
            get { return m_prescale; }
            set { m_prescale = value; }
            }

        /// <summary>
        /// Gets or sets the postscale value.
        /// </summary>
        /// <remarks>
        /// 'Self' determines which one is applied - use 'SetPostscale'
        /// </remarks>
        public double Postscale
            {
            get { return m_postscale; }
            set { m_postscale = value; }
            }

        /// <summary>
        /// Name (Usually the label) of the scale. Something like 1 meter = 10 mm. 
        /// </summary>
        public string Name
            {
            get { return m_name; }
            set { m_name = value; }
            }

        /// <summary>
        /// Overwrites every field, including the name. Passing null leaves Name null.
        /// </summary>
        public void Init (string Name, double prescale, double postscale, UnitSystemMask sys)
            {
            m_name = Name;
            m_systems = sys;
            m_prescale = prescale;
            m_postscale = postscale;
            }
        }

    /// <summary>
    /// Managed structure that holds options for scale iteration
    /// </summary>
    /// <seealso cref="Bentley.DgnPlatform.DgnUnitDefintion.ScaleIteratorOptions"/>
    /// <seealso cref="Bentley.DgnPlatformNET.ScaleCollection"/>
    /// <seealso cref="Bentley.DgnPlatformNET.DgnFileSettings.GetScales"/>
    // <ingroup Units_and_Scales>sealed</ingroup>
    public partial class ScaleIteratorOptions
        {
        private bool            m_orderAscending;
        private UnitSystemMask  m_systems;

        /// <summary>
        /// Initializes an instance of a ScaleIteratorOptions. This default constructor pre-selects ordering in ascending order and
        /// allows each unit system.
        /// </summary>
        public ScaleIteratorOptions ()
            {
            // Defaults to ascending order with every unit system allowed. A freshly built options
            // object filters nothing out by system.
            m_orderAscending = true;
            // m_systems is a struct field, so SetAll changes this object's own mask in place.
            m_systems.SetAll ();
            }

        /// <summary>
        /// Gets or sets whether the scales are in ascending order.
        /// </summary>
        public bool OrderAscending
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return m_orderAscending; }
            [param: MarshalAs (UnmanagedType.U1)]
            set { m_orderAscending = value; }
            }

        /// <summary>
        /// Gets or sets whether the scales are in descending order.
        /// </summary>
        public bool OrderDescending
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get { return !m_orderAscending; }
            [param: MarshalAs (UnmanagedType.U1)]
            set { m_orderAscending = !value; }
            }

        /// <summary>
        /// Sets the ScaleIteratorOptions to only return scales that can be used in a specific unit system.
        /// </summary>
        /// <param name="system">The specific unit system</param>
        public void SetAllowSingleSystem (UnitSystem system)
            {
            // Clearing first is what restricts results to a single system. Without it, earlier
            // allowed systems would still pass.
            m_systems.Clear();
            m_systems.SetBit (system, true);
            }

        /// <summary>
        /// Sets the ScaleIteratorOptions to also return scales that can be used in a specific unit system
        /// </summary>
        /// <param name="system">The other unit system</param>
        public void SetAllowAdditionalSystem (UnitSystem system)
            {
            // Adds a bit without clearing the others. Call it after SetAllowSingleSystem to widen
            // the filter step by step.
            m_systems.SetBit (system, true);
            }

        /// <summary>
        /// Determines whether a scale definition is acceptable based on the scale iteration options.
        /// </summary>
        /// <param name="scaleDefinition">The scale to test for acceptability</param>
        /// <returns>Returns true if the scale definition is acceptable</returns>
        [return: MarshalAs (UnmanagedType.U1)]
        public bool ScaleAcceptable (ScaleDefinition scaleDefinition)
            {
            // A null scale is never acceptable. Otherwise a scale passes when any of its
            // unit-system bits is among the allowed ones.
            return (null != scaleDefinition && IsAnySystemAllowed (scaleDefinition.UnitSystems)) ? true : false;
            }
        }

    /// <summary>
    /// Managed collection class that wraps the Bentley::DgnPlatform::ScaleIterator native class
    /// </summary>
    public class ScaleCollection : System.Collections.Generic.IEnumerable<ScaleDefinition>
        {
        ScaleIteratorOptions m_options;

        /// <summary>
        /// Initializes a new instance of the ScaleCollection class.
        /// </summary>
        /// <param name="options">The options</param>
        /// <seealso cref="ScaleEnumerator"/>
        public ScaleCollection(ScaleIteratorOptions options)
            {
            m_options = options;
            }

        public virtual System.Collections.IEnumerator RawGetEnumerator()
            {
            return (System.Collections.IEnumerator) this.GetEnumerator();
            }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return this.RawGetEnumerator();
            }

        /// <summary>
        /// Implements IEnumerable.GetEnumerator for a ScaleCollection.
        /// </summary>
        public virtual System.Collections.Generic.IEnumerator<ScaleDefinition> GetEnumerator()
            {
            // Each enumeration starts a new ScaleEnumerator over the shared options object.
            return new ScaleEnumerator (m_options);
            }
        }
    }
