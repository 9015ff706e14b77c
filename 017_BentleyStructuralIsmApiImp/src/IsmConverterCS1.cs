using System;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;

namespace Bentley.Structural.Ism.ApiImp
  {
  /////
  //
  //  The objects here carry the arguments used when converting instances from one schema 
  //  version to another.  The target is to create a list of instances in the new schema, possibly
  //  from a source list of instances in a different (older) schema.
  //
  //  1. CreateInstanceArgs : Arguments for creating an instance in the new schema.
  //
  //  2. CreateRelationshipInstanceArgs : Arguments for creating a relationship instance in the new schema.
  //
  //  3. CopyPropertyArgs : Arguments for copying a property from a source instance to a target instance.
  /////
  public class CreateInstanceArgs
    {
    #region Module variables
    IECSchema                            m_originalSchema;
    IECSchema                            m_newSchema;
    IECInstance                          m_originalInstance;
    IECInstance                          m_newInstance;
    Boolean                              m_processed;
    #endregion

    #region Properties
    /// <summary>
    /// The original schema, from which the source instance is being translated from.
    /// </summary>
    public IECSchema OriginalSchema
      {
      get { return m_originalSchema; }
      }
    /// <summary>
    /// The target schema, into which the instance will be translated.
    /// </summary>
    public  IECSchema NewSchema
      {
      get { return m_newSchema; }
      }
    /// <summary>
    /// The source instance which will be translated from the old(er) schema language into
    /// the new (target) schema language.
    /// </summary>
    public IECInstance OriginalInstance
      {
      get { return m_originalInstance ;}
      }
    /// <summary>
    /// The target isntance, i.e., an instance which has been created in the target schema language
    /// corresponding to the OriginalInstance supplied here.
    /// </summary>
    public IECInstance NewInstance
      {
      get { return m_newInstance; }
      set { m_newInstance = value; }
      }
    /// <summary>
    /// Whether an instance was processed.  If an instance was processed, the property values on
    /// the NewInstance have been translated.
    /// </summary>
    public Boolean Processed
      {
      get { return m_processed;}
      set { m_processed = value; }
      }
    #endregion
    /// <summary>
    /// NewInstance is left null here; the converter that creates the target instance must assign it
    /// before anything reads it.
    /// </summary>
    public CreateInstanceArgs(IECInstance originalInstance, IECSchema originalSchema, IECSchema newSchema)
      {
      m_originalInstance = originalInstance;
      m_originalSchema   = originalSchema;
      m_newSchema        = newSchema;
      // Every argument object starts unprocessed; a handler sets Processed once it has translated
      // the property values, so later steps can tell which instances still need default handling.
      m_processed        = false;
      }
    }

  /// <summary>
  /// Carries the arguments for translating one relationship instance, together with default new
  /// instances for both ends of the relationship.
  /// </summary>
  public class CreateRelationshipInstanceArgs
    {
    #region Module variables
    IECSchema                            m_originalSchema;
    IECSchema                            m_newSchema;
    IECRelationshipInstance              m_originalInstance;
    IECRelationshipInstance              m_newInstance;
    IECInstance                          m_defaultNewSource;
    IECInstance                          m_defaultNewTarget;
    Boolean                              m_processed;
    #endregion

    #region Properties
    /// <summary>
    /// The original schema, from which the source instance is being translated from.
    /// </summary>
    public IECSchema OriginalSchema
      {
      get { return m_originalSchema; }
      }
    /// <summary>
    /// The target schema, into which the instance will be translated.
    /// </summary>
    public  IECSchema NewSchema
      {
      get { return m_newSchema; }
      }

    /// <summary>
    /// The source instance which will be translated from its original schema language into
    /// the new schema language.
    /// </summary>
    public IECRelationshipInstance    OriginalInstance
      {
      get { return m_originalInstance ;}
      }

    /// <summary>
    /// The target isntance, i.e., an instance which has been created in the target schema language
    /// corresponding to the OriginalInstance supplied here.
    /// </summary>
    public IECRelationshipInstance NewInstance
      {
      get { return m_newInstance; }
      set { m_newInstance = value; }
      }

    /// <summary>
    /// The default new target instance for the source of this relationship.
    /// </summary>
    public IECInstance DefaultNewSourceInstance
      {
      get
        {
        return m_defaultNewSource;
        }
      }

    /// <summary>
    /// The default new target instance for the destination side of this relationship.
    /// </summary>
    public IECInstance DefaultNewTargetInstance
      {
      get
        {
        return m_defaultNewTarget;
        }
      }

    /// <summary>
    /// Whether an instance was processed.  If an instance was processed, the property values on
    /// the NewInstance have been translated.
    /// </summary>
    public Boolean Processed
      {
      get { return m_processed;}
      set { m_processed = value; }
      }
    #endregion
    /// <summary>
    /// The default source and target are whatever the caller passes and may differ from the ends of
    /// the original relationship; NewInstance stays null until a converter sets it.
    /// </summary>
    public CreateRelationshipInstanceArgs(IECRelationshipInstance originalInstance, IECInstance defaultNewSource, IECInstance defaultNewTarget, IECSchema originalSchema, IECSchema newSchema)
      {
      m_originalInstance = originalInstance;
      m_defaultNewSource = defaultNewSource;
      m_defaultNewTarget = defaultNewTarget;
      m_originalSchema   = originalSchema;
      m_newSchema        = newSchema;
      m_processed        = false;
      }
    }
  
  /// <summary>
  /// Carries the arguments for copying one property, named by its access string, from an original
  /// instance to a new instance that already exists.
  /// </summary>
  public class CopyPropertyArgs
      {
      #region Module variables
      IECSchema                            m_originalSchema;
      IECSchema                            m_newSchema;
      IECInstance                          m_originalInstance;
      IECInstance                          m_newInstance;
      String                               m_propertyAccessString;
      Boolean                              m_processed;
      #endregion
  
      #region Properties
      // The original schema, from which the property will be copied from.
      public IECSchema OriginalSchema
        {
        get { return m_originalSchema; }
        }
      // The target schema, into which the property will be copied.
      public  IECSchema NewSchema
        {
        get { return m_newSchema; }
        }
      // The original instance, whose property is the source of the value 
      public IECInstance OriginalInstance
        {
        get { return m_originalInstance ;}
        }
      // The new instance, whose property is the destination of the value
      public IECInstance NewInstance
        {
        // Unlike the instance arguments, the new instance here is fixed at construction and has no
        // setter, because the target must exist before a property can be copied into it.
        get { return m_newInstance; }
        }
      // The property to be copied.
      public String PropertyAccessString
          {
          get { return m_propertyAccessString; }
          }
      public Boolean Processed
        {
        get { return m_processed; }
            set { m_processed = value; }
        }
      #endregion
  
      /// <summary>
      /// Processed is not assigned here, so it begins false as the field default, matching the
      /// other argument objects.
      /// </summary>
      public CopyPropertyArgs(IECInstance originalInstance, IECInstance newInstance, String propertyAccessString, IECSchema originalSchema, IECSchema newSchema)
        {
        m_originalInstance     = originalInstance;
        m_newInstance          = newInstance;
        m_propertyAccessString = propertyAccessString;
        m_originalSchema       = originalSchema;
        m_newSchema            = newSchema;
        }
      }
  }
