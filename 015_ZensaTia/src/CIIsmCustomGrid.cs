/*
 * Adapts a custom grid object from the Api_5_0 API to the interfaces of the same names in this
 * namespace, by holding the API object in one field and forwarding every member to it. Property
 * getters that yield API objects or lists wrap them in a new adapter on each access and pass null
 * through as null. Strings, booleans, the object type and raw property values are returned as they
 * are. Arguments go the other way: each adapter argument is unwrapped with GetInterface before the
 * call. The GetInterface methods and GetOriginalObject all hand back the same wrapped reference,
 * typed for whichever interface the caller holds.
 */
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;



namespace ZensaTia{

   /// <summary>
   /// ComVisible(false) hides the class from COM clients. Most members below are explicit interface
   /// implementations, so they can be called only through a reference typed as that interface, not
   /// through a CIIsmCustomGrid variable.
   /// </summary>
   [ComVisible(false)]
   public class CIIsmCustomGrid : ITypeCast, IIsmCustomGrid, IIsmGrid, IIsmObject, IIsmPropertyHolder
   {
      /// <summary>
      /// The only state is the wrapped API grid, set once in the constructor and never replaced;
      /// every member reads or writes through it.
      /// </summary>
      private Bentley.Structural.Ism.Api_5_0.IIsmCustomGrid mIIsmCustomGrid;
 
      /// <summary>
      /// The argument is stored without a null test, so it should be non-null; otherwise the first
      /// member access throws NullReferenceException.
      /// </summary>
      public CIIsmCustomGrid(Bentley.Structural.Ism.Api_5_0.IIsmCustomGrid IIsmCustomGrid)
      {
         mIIsmCustomGrid = IIsmCustomGrid;
      }


       IList_IIsmCustomGridLine_ IIsmCustomGrid.CustomGridLines
       {
           get
           { 
               // The wrapped property is read twice, once for the test and once for the wrap. A
               // new list adapter is built on every get, so two reads give two different adapter
               // instances over the API list.
               if (mIIsmCustomGrid.CustomGridLines != null)
               {
                   return new CIList_IIsmCustomGridLine_  (mIIsmCustomGrid.CustomGridLines); 
               }
               else
               {
                   return null; 
               }
            }
        }


       WellaNor.IList_string_ IIsmCustomGrid.AxisGroups
       {
           get
           { 
               if (mIIsmCustomGrid.AxisGroups != null)
               {
                   return new WellaNor.CIList_string_  (mIIsmCustomGrid.AxisGroups); 
               }
               else
               {
                   return null; 
               }
            }
           // value must not be null, because GetInterface is called on it before the assignment;
           // the API receives the unwrapped string list.
           set { mIIsmCustomGrid.AxisGroups = value.GetInterface(); }
        }




       /// <summary>
       /// Reachable only through an IIsmGrid reference. It returns the lines as base IIsmGridLine
       /// adapters, whereas CustomGridLines above returns the custom line adapters.
       /// </summary>
       IList_IIsmGridLine_ IIsmGrid.GridLines
       {
           get
           { 
               if (mIIsmCustomGrid.GridLines != null)
               {
                   return new CIList_IIsmGridLine_  (mIIsmCustomGrid.GridLines); 
               }
               else
               {
                   return null; 
               }
            }
        }


       public bool IsPlanGrid
        { get { return mIIsmCustomGrid.IsPlanGrid; } }



       /// <summary>
       /// Origin has a setter, while the three axis properties below are read-only here and can be
       /// changed through this class only with SetRAxisSAxis.
       /// </summary>
       IIsmPoint3D IIsmGrid.Origin
       {
           get
           { 
               if (mIIsmCustomGrid.Origin == null )
               {
                  return null;
               }
               else
               {
                   return new CIIsmPoint3D (mIIsmCustomGrid.Origin); 
               }
            }
           // A null value throws NullReferenceException, since GetInterface is called on it.
           set { mIIsmCustomGrid.Origin = value.GetInterface(); }
        }


       IIsmPoint3D IIsmGrid.RAxis
       {
           get
           { 
               if (mIIsmCustomGrid.RAxis == null )
               {
                  return null;
               }
               else
               {
                   return new CIIsmPoint3D (mIIsmCustomGrid.RAxis); 
               }
            }
        }


       IIsmPoint3D IIsmGrid.SAxis
       {
           get
           { 
               if (mIIsmCustomGrid.SAxis == null )
               {
                  return null;
               }
               else
               {
                   return new CIIsmPoint3D (mIIsmCustomGrid.SAxis); 
               }
            }
        }


       IIsmPoint3D IIsmGrid.TAxis
       {
           get
           { 
               if (mIIsmCustomGrid.TAxis == null )
               {
                  return null;
               }
               else
               {
                   return new CIIsmPoint3D (mIIsmCustomGrid.TAxis); 
               }
            }
        }



       /// <summary>
       /// Same pattern as the other list getters: null from the API gives null, and anything else
       /// gives a fresh CIList_IIsmStory_ adapter on each read.
       /// </summary>
       IList_IIsmStory_ IIsmGrid.UsedByStories
       {
           get
           { 
               if (mIIsmCustomGrid.UsedByStories != null)
               {
                   return new CIList_IIsmStory_  (mIIsmCustomGrid.UsedByStories); 
               }
               else
               {
                   return null; 
               }
            }
        }


       public string Id
        { get { return mIIsmCustomGrid.Id; } }


      public string ShortId
        { get { return mIIsmCustomGrid.ShortId; } }


      public bool IsValid
        { get { return mIIsmCustomGrid.IsValid; } }


       /// <summary>
       /// Each read builds a fresh CIIsmModel around the API model, so comparing two reads by
       /// reference gives false even when both wrap the same model.
       /// </summary>
       IIsmModel IIsmObject.Model
       {
           get
           { 
               if (mIIsmCustomGrid.Model == null )
               {
                  return null;
               }
               else
               {
                   return new CIIsmModel (mIIsmCustomGrid.Model); 
               }
            }
        }


      IsmObjectType IIsmObject.IsmType
        { get { return mIIsmCustomGrid.IsmType; } }


      public string Name
      {
         get { return mIIsmCustomGrid.Name; }
         set { mIIsmCustomGrid.Name = value; }
      }


      public bool IsSubObject
        { get { return mIIsmCustomGrid.IsSubObject; } }


       /// <summary>
       /// The shadow object is wrapped in the generic CIIsmObject adapter rather than in a
       /// CIIsmCustomGrid, whatever its API type.
       /// </summary>
       IIsmObject IIsmObject.ShadowObject
       {
           get
           { 
               if (mIIsmCustomGrid.ShadowObject == null )
               {
                  return null;
               }
               else
               {
                   return new CIIsmObject (mIIsmCustomGrid.ShadowObject); 
               }
            }
        }



       IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
       {
           get
           { 
               if (mIIsmCustomGrid.AssignedToSubStructures != null)
               {
                   return new CIList_IIsmSubStructure_  (mIIsmCustomGrid.AssignedToSubStructures); 
               }
               else
               {
                   return null; 
               }
            }
        }




      /// <summary>
      /// Public unwrap typed as the API custom grid. It returns the reference the constructor
      /// stored, so changes made through it are changes to this adapter's object.
      /// </summary>
      [ComVisible(false)]
      public Bentley.Structural.Ism.Api_5_0.IIsmCustomGrid GetInterface()
      {
         return mIIsmCustomGrid;
      }


       IList_IIsmCustomGridLine_ IIsmCustomGrid.GetCustomGridLinesInAxisGroup(string axisGroup)
       {
           return new CIList_IIsmCustomGridLine_  (mIIsmCustomGrid.GetCustomGridLinesInAxisGroup(axisGroup)); 
        }



       bool IIsmCustomGrid.CopyGridLineShadowIds(double tolerance)
       {
           return mIIsmCustomGrid.CopyGridLineShadowIds(tolerance); 
       }



       IIsmCustomGridLine IIsmCustomGrid.AddCustomGridLine(string id)
       {
           // The API result is held in a local so that a null from the API returns null rather
           // than an adapter around null, and callers can test the return directly.
           Bentley.Structural.Ism.Api_5_0.IIsmCustomGridLine _resultAsIIsm = mIIsmCustomGrid.AddCustomGridLine(id);
           if (_resultAsIIsm  == null) { return null; }
           return new CIIsmCustomGridLine (_resultAsIIsm);
       }



       bool IIsmGrid.CopyShadowPlanGridOriginZ()
       {
           return mIIsmCustomGrid.CopyShadowPlanGridOriginZ(); 
       }



       void IIsmGrid.SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis)
       {
           // Both points are unwrapped before the call, so both must be non-null. The two axes
           // reach the API together in one call.
           mIIsmCustomGrid.SetRAxisSAxis(rAxis.GetInterface() , sAxis.GetInterface()); 
       }



       void IIsmGrid.AssignToSubStructure(IIsmSubStructure ismSubStructure, bool includeGridLines)
       {
           // This overload belongs to IIsmGrid and passes includeGridLines on. The one-argument
           // IIsmObject overload further down forwards to the API overload that takes no such
           // flag.
           mIIsmCustomGrid.AssignToSubStructure(ismSubStructure.GetInterface() , includeGridLines); 
       }




       void IIsmObject.RemoveFromModel()
       {
           mIIsmCustomGrid.RemoveFromModel(); 
       }


       string IIsmObject.ErrorReportingTag(bool longTag)
       {
           return mIIsmCustomGrid.ErrorReportingTag(longTag); 
       }


       bool IIsmObject.CopyShadowProperty(string propertyName)
       {
           return mIIsmCustomGrid.CopyShadowProperty(propertyName); 
       }


       bool IIsmObject.CopyAllShadowProperties()
       {
           return mIIsmCustomGrid.CopyAllShadowProperties(); 
       }


       bool IIsmObject.SupportsCommand(string command)
       {
           return mIIsmCustomGrid.SupportsCommand(command); 
       }


       object IIsmObject.Command(string command, Object_Array parameters)
       {
           // parameters must not be null. Its unwrapped array goes to the API command as is, and
           // the API result is returned as a plain object with no adapter.
           return mIIsmCustomGrid.Command(command , parameters.GetInterface()); 
       }



       bool IIsmObject.EquivalentTo(IIsmObject otherObject)
       {
           // otherObject is compared through its IIsmObject unwrap, so any adapter implementing
           // IIsmObject is accepted, but a null argument throws before the API is reached.
           return mIIsmCustomGrid.EquivalentTo(otherObject.GetInterface()); 
       }


       string IIsmObject.DifferencesFrom(IIsmObject otherObject)
       {
           return mIIsmCustomGrid.DifferencesFrom(otherObject.GetInterface()); 
       }



       IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
       {
           // The unwrapped skip list is cast to IEnumerable<string>; if GetInterface returns an
           // object of another type, the cast throws InvalidCastException.
           return new CIList_IIsmStandardsError_  (mIIsmCustomGrid.StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface())); 
        }



       void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
       {
           mIIsmCustomGrid.AssignToSubStructure(subStructure.GetInterface()); 
       }


       void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
       {
           mIIsmCustomGrid.RemoveFromSubStructure(subStructure.GetInterface()); 
       }



       /// <summary>
       /// Property values pass as raw objects in both directions, with no adapter wrapping, unlike
       /// the typed properties above.
       /// </summary>
       object IIsmPropertyHolder.GetProperty(string propertyName)
       {
           return mIIsmCustomGrid.GetProperty(propertyName); 
       }




       object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName , object defaultValue)
       {
           return mIIsmCustomGrid.GetPropertyOrDefault(propertyName , defaultValue); 
       }


       void IIsmPropertyHolder.SetProperty(string propertyName , object value)
       {
           mIIsmCustomGrid.SetProperty(propertyName , value); 
       }


       bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
       {
           return mIIsmCustomGrid.IsPropertySupported(propertyName); 
       }


       bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
       {
           return mIIsmCustomGrid.IsPropertyDefined(propertyName); 
       }


       void IIsmPropertyHolder.ClearProperty(string propertyName)
       {
           mIIsmCustomGrid.ClearProperty(propertyName); 
       }



       IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
       {
           Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo _resultAsIIsm = mIIsmCustomGrid.GetPropertyInfo(propertyName);
           // As in AddCustomGridLine, a null info from the API returns null instead of an adapter.
           if (_resultAsIIsm  == null) { return null; }
           return new CIIsmPropertyInfo (_resultAsIIsm);
       }



       WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
       {
           return new WellaNor.CIList_string_  (mIIsmCustomGrid.SupportedProperties()); 
        }



       WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
       {
           return new WellaNor.CIList_string_  (mIIsmCustomGrid.DefinedProperties()); 
        }


       string IIsmPropertyHolder.GetUserValueString(string propertyName)
       {
           return mIIsmCustomGrid.GetUserValueString(propertyName); 
       }


       void IIsmPropertyHolder.SetUserValueString(string propertyName , string userValue)
       {
           mIIsmCustomGrid.SetUserValueString(propertyName , userValue); 
       }


       string IIsmPropertyHolder.GetCustomProperty(string propertyName)
       {
           return mIIsmCustomGrid.GetCustomProperty(propertyName); 
       }


       void IIsmPropertyHolder.SetCustomProperty(string propertyName , string value)
       {
           mIIsmCustomGrid.SetCustomProperty(propertyName , value); 
       }


       void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
       {
           mIIsmCustomGrid.ClearCustomProperty(propertyName); 
       }


       void IIsmPropertyHolder.ClearAllCustomProperties()
       {
           mIIsmCustomGrid.ClearAllCustomProperties(); 
       }



       WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
       {
           return new WellaNor.CIList_string_  (mIIsmCustomGrid.DefinedCustomProperties()); 
        }



       void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
       {
           // propertiesToKeep is unwrapped to the API string list, so it must be non-null.
           mIIsmCustomGrid.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface()); 
       }


      /// <summary>
      /// These explicit GetInterface methods let code that holds this object as IIsmGrid,
      /// IIsmObject or IIsmPropertyHolder unwrap it. Each returns the same field, typed for that
      /// interface.
      /// </summary>
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmGrid IIsmGrid.GetInterface()
      {
         return mIIsmCustomGrid;
      }
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
      {
         return mIIsmCustomGrid;
      }
      [ComVisible(false)]
      Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
      {
         return mIIsmCustomGrid;
      }


      /// <summary>
      /// Returns the wrapped API object typed as object; it is the same reference that every
      /// GetInterface returns.
      /// </summary>
      [ComVisible(false)]
      public object GetOriginalObject()
      {
         return mIIsmCustomGrid;
      }





   }// CIIsmCustomGrid



}//end namespace
