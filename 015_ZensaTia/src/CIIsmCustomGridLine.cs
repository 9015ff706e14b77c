/*
 * Adapts a custom grid line object from the Api_5_0 API to the interfaces of the same names in
 * this namespace, by forwarding each member to one wrapped API object. Getters that return API
 * objects build a new adapter on each read and pass null through, and adapter arguments are
 * unwrapped with GetInterface before the call. The five nullable members are different: the two
 * bubble flags, the major flag and the two bubble offsets. For these, the constructor builds one
 * adapter per member over the same API object, and each getter hands back that same instance every
 * time. Grid is exposed twice, as a custom grid through IIsmCustomGridLine and as a plain grid
 * through IIsmGridLine.
 */
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;



namespace ZensaTia{

   [ComVisible(false)]
   public class CIIsmCustomGridLine : ITypeCast, IIsmCustomGridLine, IIsmGridLine, IIsmSubObject, IIsmObject, IIsmPropertyHolder
   {
      /// <summary>
      /// The wrapped API grid line, set once in the constructor. The five nullable adapters below
      /// are given this same reference.
      /// </summary>
      private Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine mIIsmCustomGridLine;
 
      /// <summary>
      /// All six fields are filled here, so the nullable adapters exist before any getter runs. The
      /// argument is not tested for null and is passed to each adapter unchanged.
      /// </summary>
      public CIIsmCustomGridLine(Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine IIsmCustomGridLine)
      {
         mIIsmCustomGridLine = IIsmCustomGridLine;
         // Each adapter receives the API object itself, not this wrapper.
         mEndBubble = new CIIsmCustomGridLine_EndBubble(IIsmCustomGridLine);
         mStartBubble = new CIIsmCustomGridLine_StartBubble(IIsmCustomGridLine);
         mIsMajor = new CIIsmCustomGridLine_IsMajor(IIsmCustomGridLine);
         mStartBubbleOffset = new CIIsmCustomGridLine_StartBubbleOffset(IIsmCustomGridLine);
         mEndBubbleOffset = new CIIsmCustomGridLine_EndBubbleOffset(IIsmCustomGridLine);
      }


       IIsmCustomGrid IIsmCustomGridLine.Grid
       {
           get
           { 
               if (mIIsmCustomGridLine.Grid == null )
               {
                  return null;
               }
               else
               {
                   // Wrapped as a CIIsmCustomGrid, so the result exposes the custom grid members.
                   // IIsmGridLine.Grid below wraps the grid in a CIIsmGrid instead.
                   return new CIIsmCustomGrid (mIIsmCustomGridLine.Grid); 
               }
            }
        }



       IIsmCurve3D IIsmCustomGridLine.Location
       {
           get
           { 
               if (mIIsmCustomGridLine.Location == null )
               {
                  return null;
               }
               else
               {
                   return new CIIsmCurve3D (mIIsmCustomGridLine.Location); 
               }
            }
           // Location has a setter while Curve below has none. A null value throws because
           // GetInterface is called on it.
           set { mIIsmCustomGridLine.Location = value.GetInterface(); }
        }


       public string AxisGroup
       {
           get { return mIIsmCustomGridLine.AxisGroup ; }
           set { mIIsmCustomGridLine.AxisGroup = value; }
        }



       IIsmCurve3D IIsmGridLine.Curve
       {
           get
           { 
               if (mIIsmCustomGridLine.Curve == null )
               {
                  return null;
               }
               else
               {
                   return new CIIsmCurve3D (mIIsmCustomGridLine.Curve); 
               }
            }
        }



       /// <summary>
       /// Created once in the constructor. EndBubble returns this same instance on every read,
       /// unlike the fresh wrappers the object getters build.
       /// </summary>
       private CIIsmCustomGridLine_EndBubble mEndBubble;
       public WellaNor.INullableBool EndBubble
        { get { return mEndBubble; } }



       IIsmGrid IIsmGridLine.Grid
       {
           get
           { 
               if (mIIsmCustomGridLine.Grid == null )
               {
                  return null;
               }
               else
               {
                   // The cast to the API IIsmGridLine selects that interface's Grid member, while
                   // the null test above reads the member through IIsmCustomGridLine. The value is
                   // wrapped as a base CIIsmGrid, not a custom grid.
                   return new CIIsmGrid (((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mIIsmCustomGridLine).Grid); 
               }
            }
        }



       /// <summary>
       /// The kind enum is returned directly from the API line, with no wrapping.
       /// </summary>
       IsmGridLineKind IIsmGridLine.GridLineKind
        { get { return mIIsmCustomGridLine.GridLineKind; } }



       /// <summary>
       /// One shared instance, built in the constructor, as with mEndBubble.
       /// </summary>
       private CIIsmCustomGridLine_StartBubble mStartBubble;
       public WellaNor.INullableBool StartBubble
        { get { return mStartBubble; } }



       /// <summary>
       /// One shared instance, built in the constructor; IsMajor returns it on every read.
       /// </summary>
       private CIIsmCustomGridLine_IsMajor mIsMajor;
       public WellaNor.INullableBool IsMajor
        { get { return mIsMajor; } }



       /// <summary>
       /// Both offsets use the INullableDouble adapter, and the three flags use INullableBool.
       /// </summary>
       private CIIsmCustomGridLine_StartBubbleOffset mStartBubbleOffset;
       public WellaNor.INullableDouble StartBubbleOffset
        { get { return mStartBubbleOffset; } }



       private CIIsmCustomGridLine_EndBubbleOffset mEndBubbleOffset;
       public WellaNor.INullableDouble EndBubbleOffset
        { get { return mEndBubbleOffset; } }




       public string Id
        { get { return mIIsmCustomGridLine.Id; } }


      public string ShortId
        { get { return mIIsmCustomGridLine.ShortId; } }


      public bool IsValid
        { get { return mIIsmCustomGridLine.IsValid; } }


       /// <summary>
       /// Each read wraps the API model in a new CIIsmModel, so two reads are never the same
       /// reference.
       /// </summary>
       IIsmModel IIsmObject.Model
       {
           get
           { 
               if (mIIsmCustomGridLine.Model == null )
               {
                  return null;
               }
               else
               {
                   return new CIIsmModel (mIIsmCustomGridLine.Model); 
               }
            }
        }


      IsmObjectType IIsmObject.IsmType
        { get { return mIIsmCustomGridLine.IsmType; } }


      public string Name
      {
         get { return mIIsmCustomGridLine.Name; }
         set { mIIsmCustomGridLine.Name = value; }
      }


      public bool IsSubObject
        { get { return mIIsmCustomGridLine.IsSubObject; } }


       /// <summary>
       /// The shadow object is wrapped in the generic CIIsmObject adapter, not in a
       /// CIIsmCustomGridLine.
       /// </summary>
       IIsmObject IIsmObject.ShadowObject
       {
           get
           { 
               if (mIIsmCustomGridLine.ShadowObject == null )
               {
                  return null;
               }
               else
               {
                   return new CIIsmObject (mIIsmCustomGridLine.ShadowObject); 
               }
            }
        }



       IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
       {
           get
           { 
               if (mIIsmCustomGridLine.AssignedToSubStructures != null)
               {
                   return new CIList_IIsmSubStructure_  (mIIsmCustomGridLine.AssignedToSubStructures); 
               }
               else
               {
                   return null; 
               }
            }
        }





      /// <summary>
      /// Public unwrap typed as the API custom grid line; it returns the reference stored by the
      /// constructor.
      /// </summary>
      [ComVisible(false)]
      public Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine GetInterface()
      {
         return mIIsmCustomGridLine;
      }


       /// <summary>
       /// tolerance is passed on unchanged, and the boolean result comes straight from the API.
       /// </summary>
       bool IIsmCustomGridLine.CopyShadowId(double tolerance)
       {
           return mIIsmCustomGridLine.CopyShadowId(tolerance); 
       }




       void IIsmObject.RemoveFromModel()
       {
           mIIsmCustomGridLine.RemoveFromModel(); 
       }


       string IIsmObject.ErrorReportingTag(bool longTag)
       {
           return mIIsmCustomGridLine.ErrorReportingTag(longTag); 
       }


       bool IIsmObject.CopyShadowProperty(string propertyName)
       {
           return mIIsmCustomGridLine.CopyShadowProperty(propertyName); 
       }


       bool IIsmObject.CopyAllShadowProperties()
       {
           return mIIsmCustomGridLine.CopyAllShadowProperties(); 
       }


       bool IIsmObject.SupportsCommand(string command)
       {
           return mIIsmCustomGridLine.SupportsCommand(command); 
       }


       /// <summary>
       /// parameters must not be null. Its unwrapped array is handed to the API, and the result is
       /// returned as a plain object.
       /// </summary>
       object IIsmObject.Command(string command, Object_Array parameters)
       {
           return mIIsmCustomGridLine.Command(command , parameters.GetInterface()); 
       }



       /// <summary>
       /// otherObject is unwrapped through its IIsmObject GetInterface, so it must be non-null.
       /// </summary>
       bool IIsmObject.EquivalentTo(IIsmObject otherObject)
       {
           return mIIsmCustomGridLine.EquivalentTo(otherObject.GetInterface()); 
       }


       string IIsmObject.DifferencesFrom(IIsmObject otherObject)
       {
           return mIIsmCustomGridLine.DifferencesFrom(otherObject.GetInterface()); 
       }



       IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
       {
           // The unwrapped skip list is cast to IEnumerable<string>, which throws
           // InvalidCastException if GetInterface returns another type.
           return new CIList_IIsmStandardsError_  (mIIsmCustomGridLine.StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface())); 
        }



       void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
       {
           mIIsmCustomGridLine.AssignToSubStructure(subStructure.GetInterface()); 
       }


       void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
       {
           mIIsmCustomGridLine.RemoveFromSubStructure(subStructure.GetInterface()); 
       }



       /// <summary>
       /// Values are passed as raw objects with no adapter, in both directions.
       /// </summary>
       object IIsmPropertyHolder.GetProperty(string propertyName)
       {
           return mIIsmCustomGridLine.GetProperty(propertyName); 
       }




       object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName , object defaultValue)
       {
           return mIIsmCustomGridLine.GetPropertyOrDefault(propertyName , defaultValue); 
       }


       void IIsmPropertyHolder.SetProperty(string propertyName , object value)
       {
           mIIsmCustomGridLine.SetProperty(propertyName , value); 
       }


       bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
       {
           return mIIsmCustomGridLine.IsPropertySupported(propertyName); 
       }


       bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
       {
           return mIIsmCustomGridLine.IsPropertyDefined(propertyName); 
       }


       void IIsmPropertyHolder.ClearProperty(string propertyName)
       {
           mIIsmCustomGridLine.ClearProperty(propertyName); 
       }



       IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
       {
           Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo _resultAsIIsm = mIIsmCustomGridLine.GetPropertyInfo(propertyName);
           // A null info from the API returns null rather than an adapter around null.
           if (_resultAsIIsm  == null) { return null; }
           return new CIIsmPropertyInfo (_resultAsIIsm);
       }



       WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
       {
           return new WellaNor.CIList_string_  (mIIsmCustomGridLine.SupportedProperties()); 
        }



       WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
       {
           return new WellaNor.CIList_string_  (mIIsmCustomGridLine.DefinedProperties()); 
        }


       string IIsmPropertyHolder.GetUserValueString(string propertyName)
       {
           return mIIsmCustomGridLine.GetUserValueString(propertyName); 
       }


       void IIsmPropertyHolder.SetUserValueString(string propertyName , string userValue)
       {
           mIIsmCustomGridLine.SetUserValueString(propertyName , userValue); 
       }


       string IIsmPropertyHolder.GetCustomProperty(string propertyName)
       {
           return mIIsmCustomGridLine.GetCustomProperty(propertyName); 
       }


       void IIsmPropertyHolder.SetCustomProperty(string propertyName , string value)
       {
           mIIsmCustomGridLine.SetCustomProperty(propertyName , value); 
       }


       void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
       {
           mIIsmCustomGridLine.ClearCustomProperty(propertyName); 
       }


       void IIsmPropertyHolder.ClearAllCustomProperties()
       {
           mIIsmCustomGridLine.ClearAllCustomProperties(); 
       }



       WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
       {
           return new WellaNor.CIList_string_  (mIIsmCustomGridLine.DefinedCustomProperties()); 
        }



       /// <summary>
       /// propertiesToKeep must be non-null, because it is unwrapped before the call.
       /// </summary>
       void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
       {
           mIIsmCustomGridLine.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface()); 
       }


      /// <summary>
      /// These four explicit GetInterface methods let code that holds this object under any of its
      /// base interfaces reach the API object. All return the same field.
      /// </summary>
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmGridLine IIsmGridLine.GetInterface()
      {
         return mIIsmCustomGridLine;
      }
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
      {
         return mIIsmCustomGridLine;
      }
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
      {
         return mIIsmCustomGridLine;
      }
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
      {
         return mIIsmCustomGridLine;
      }


      /// <summary>
      /// Returns the wrapped API line typed as object; it is the same reference that each
      /// GetInterface returns.
      /// </summary>
      [ComVisible(false)]
      public object GetOriginalObject()
      {
         return mIIsmCustomGridLine;
      }





   }// CIIsmCustomGridLine



}//end namespace
