/*
 * Turns a name into a uint ID by binding, once, the "Get" method of the type Factory resolves as
 * "DataParamType", then forwarding each call to it.
 */
using System ;

namespace Ixtador
{
internal static class DataParamTypeID
{
   
   /// <summary>
   /// If this binding throws, every later Get call throws TypeInitializationException.
   /// </summary>
   static DataParamTypeID ()
   {     
      dataParamType = Factory.GetType ("DataParamType") ;      
      getDataParam = Factory.CreateDelegate<GetDataParamType> (dataParamType, "Get") ;
   }
   
   public static uint Get (string name)
   {
   	return getDataParam (name) ;
   }
   
   private delegate uint GetDataParamType (string name) ;
   private static GetDataParamType getDataParam ;
   private static Type dataParamType ;
}      


}
