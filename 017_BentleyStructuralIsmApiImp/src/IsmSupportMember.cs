using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;

namespace Bentley.Structural.Ism.ApiImp
  {
  /// <summary>
  ///   This abstract base class partially implements the IIsmSupportMember interfaces.
  /// </summary>
  public abstract class IsmSupportMember :
    IsmMember,
   Api_3_0.IIsmSupportMember,
   Api_4_0.IIsmSupportMember,
   Api_5_0.IIsmSupportMember
    {
    /// <summary>
    ///   Adds the properties of the IsmSupportMember class to the property holder info.
    /// </summary>
    /// <param name="info">
    ///   An object to which the property holder info is added.
    /// </param>
    protected static new void InitializePropertyHolderInfo (
        IsmPropertyHolderInfo info)
      {
      // The base class registers its properties first, so this class's info holds the inherited
      // properties as well as its own.
      IsmMember.InitializePropertyHolderInfo (info);

      // Registers RepresentedMembers as an optional, editable list of IsmSpanningMember
      // references, tied to API versions V2 to V5.
      info.AddForwardReferenceListPropertyWithEcClass (
        "RepresentedMembers",
        Api.V2,
        Api.V5,
        "IsmSupportMember_RepresentedMembers",
        PropertyEditability.Editable,
        ReferenceRequirement.Optional,
        typeof (IsmSpanningMember));
      }

    /// <summary>
    ///   Initializes a new instance of the IsmSupportMember class.
    /// </summary>
    /// <param name="ecInstance">
    ///   An IECInstance object containing the original ECProperties.
    /// </param>
    /// <param name="ismModel">
    ///   The IsmModel object of which this object will become a part.
    /// </param>
    public IsmSupportMember (
        IECInstance ecInstance,
        IsmModel ismModel) : base (ecInstance, ismModel)
      {
      }

    /// <summary>
    ///   Performs checks of the properties on this object, in
    ///   addition to handling any cascading checking.
    /// </summary>
    /// <param name="checkResults">
    ///   The object in which the results of the checks are returned.
    /// </param>
    public override void StandardsCheck (
        IsmStandardsCheckResults checkResults)
      {
      // Cascade to our base class
      base.StandardsCheck (checkResults);

      // Check all of our properties
      // There are no new properties to check on this object
      }

    /// <summary>
    ///   Returns true if this is a spanning member.
    /// </summary>
    /// <returns>
    ///   False.
    /// </returns>
    public override bool IsSpanningMember ()
      {
      return false;
      }

    /// <summary>
    ///   Returns true if this is a support member.
    /// </summary>
    /// <returns>
    ///   True.
    /// </returns>
    public override bool IsSupportMember ()
      {
      return true;
      }

    /// <summary>
    ///   Adds a member that is represented by this
    ///   support member to the<see cref="RepresentedMembers"/> list.
    /// </summary>
    /// <param name="member">
    ///   The member to add.
    /// </param>
    /// <returns>
    ///   True if the item was added, false if the item was not
    ///   added because it was already in the list.
    /// </returns>
    public bool AddRepresentedMember (
        IsmSpanningMember member)
      {
      // The list is written back through the setter after changing it, so the change reaches the
      // property store whether or not the getter hands out the stored list itself.
      List<IsmSpanningMember> modified = RepresentedMembers;
      // Contains uses the element's Equals, so a member equal to one already listed is refused and
      // the list stays free of duplicates added here.
      if (modified.Contains (member))
        return false;

      modified.Add (member);
      RepresentedMembers = modified;

      return true;
      }

    /// <summary>
    ///   Gets and sets the list of members represented by
    ///   this support member.
    /// </summary>
    public List<IsmSpanningMember> RepresentedMembers
      {
      get
        {
        // Never null, so callers such as AddRepresentedMember can call Contains directly; an unset
        // property gives an empty list.
        return GetNeverNullListProperty<IsmSpanningMember> (
               "RepresentedMembers");
        }

      set
        {
        SetProperty ("RepresentedMembers", value);
        }
      }

    /// <summary>
    ///   Removes a member that is represented by this
    ///   support member from the<see cref="RepresentedMembers"/> list.
    /// </summary>
    /// <param name="member">
    ///   The member to remove.
    /// </param>
    /// <returns>
    ///   True if the item was removed, false if the item was not
    ///   removed because it was not in the list.
    /// </returns>
    public bool RemoveRepresentedMember (
        IsmSpanningMember member)
      {
      List<IsmSpanningMember> modified = RepresentedMembers;
      if (!modified.Contains (member))
        return false;

      // Remove drops only the first match; duplicates placed through the RepresentedMembers setter
      // would leave later copies behind.
      modified.Remove (member);
      RepresentedMembers = modified;

      return true;
      }

    /// <summary>
    ///   Converts a stiffness value to its equivalent logical fixity.
    /// </summary>
    /// <param name="stiffness">
    ///   A stiffness, with restrictions limiting the range of the value
    ///   to zero and above.
    /// </param>
    /// <returns>
    ///   Null if the argument is null; false if the value of the argument
    ///   is zero; otherwise, true.
    /// </returns>
    protected bool? ConvertStiffnessToLogicalFixity (
        double? stiffness)
      {
      if (!stiffness.HasValue)
        return null;

      // Any positive value counts as fixed, so 1e3 gives true, while zero, a negative value or NaN
      // gives false.
      return (stiffness > 0);
      }

    /// <summary>
    ///   Converts a logical fixity value to its equivalent stiffness.
    /// </summary>
    /// <param name="fixity">
    ///   True to create a stiffness set to Double.MaxValue,
    ///   and false to create a stiffness set to zero.
    /// </param>
    /// <returns>
    ///   Double.MaxValue when the value of the argument is true; otherwise,
    ///   zero.
    /// </returns>
    protected double? ConvertLogicalFixityToStiffness (
        bool? fixity)
      {
      if (!fixity.HasValue)
        return null;

      // True maps to Double.MaxValue, which is positive, so converting it back through
      // ConvertStiffnessToLogicalFixity gives true again.
      return fixity.Value ? Double.MaxValue : 0;
      }

    /// <summary>
    /// Only the exact value Double.MaxValue counts as fully fixed, so a stiffness of 1e12 gives
    /// false here but true from ConvertStiffnessToLogicalFixity.
    /// </summary>
    protected bool? ConvertStiffnessToLogicalFullFixity (
        double? stiffness)
      {
      if (!stiffness.HasValue)
        return null;

      return (stiffness == Double.MaxValue);
      }

    protected double? ConvertLogicalFullFixityToStiffness (
        bool? fixity)
      {
      if (!fixity.HasValue)
        return null;

      // Gives the same mapping as ConvertLogicalFixityToStiffness, so true comes back as true
      // through ConvertStiffnessToLogicalFullFixity.
      return fixity.Value ? Double.MaxValue : 0;
      }

    #region Api_3_0.IIsmSupportMember Members

    /// <summary>
    /// All three interface versions read and write the same RepresentedMembers property, so a
    /// change made through one version shows in the others.
    /// </summary>
    System.Collections.Generic.IList<Api_3_0.IIsmSpanningMember> Api_3_0.IIsmSupportMember.RepresentedMembers
      {
      get
        {
        return SC.Cast3 (RepresentedMembers);
        }
      set
        {
        RepresentedMembers = SC.Cast (value);
        }
      }

    /// <summary>
    /// These delegate to the class methods, so the duplicate and not-found rules are the same for
    /// every interface version.
    /// </summary>
    bool Api_3_0.IIsmSupportMember.AddRepresentedMember (Api_3_0.IIsmSpanningMember member) { return AddRepresentedMember (SC.Cast (member)); }
    bool Api_3_0.IIsmSupportMember.RemoveRepresentedMember (Api_3_0.IIsmSpanningMember member) { return RemoveRepresentedMember (SC.Cast (member)); }

    #endregion

    #region Api_4_0.IIsmSupportMember Members

    System.Collections.Generic.IList<Api_4_0.IIsmSpanningMember> Api_4_0.IIsmSupportMember.RepresentedMembers
      {
      get
        {
        return SC.Cast4 (RepresentedMembers);
        }
      set
        {
        RepresentedMembers = SC.Cast (value);
        }
      }

    bool Api_4_0.IIsmSupportMember.AddRepresentedMember (Api_4_0.IIsmSpanningMember member) { return AddRepresentedMember (SC.Cast (member)); }
    bool Api_4_0.IIsmSupportMember.RemoveRepresentedMember (Api_4_0.IIsmSpanningMember member) { return RemoveRepresentedMember (SC.Cast (member)); }

    #endregion

    #region Api_5_0.IIsmSupportMember Members

    System.Collections.Generic.IList<Api_5_0.IIsmSpanningMember> Api_5_0.IIsmSupportMember.RepresentedMembers
      {
      get
        {
        return SC.Cast5 (RepresentedMembers);
        }
      set
        {
        RepresentedMembers = SC.Cast (value);
        }
      }

    bool Api_5_0.IIsmSupportMember.AddRepresentedMember (Api_5_0.IIsmSpanningMember member) { return AddRepresentedMember (SC.Cast (member)); }
    bool Api_5_0.IIsmSupportMember.RemoveRepresentedMember (Api_5_0.IIsmSpanningMember member) { return RemoveRepresentedMember (SC.Cast (member)); }

    #endregion

    }
  }
