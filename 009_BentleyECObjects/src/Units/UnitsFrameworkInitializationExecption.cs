using Bentley.Exceptions;
using System;
using System.Runtime.Serialization;

namespace Bentley.ECObjects.Units
   {
   /// <summary>
   /// Thrown when the unit framework fails to initialize from its schemas.
   /// </summary>
   [Serializable]
   public class UnitsFrameworkInitializationExecption : Bentley.Exceptions.ProgrammerException
      {
      #region Constructors
      /// <summary>
      /// Empty constructor that does nothing
      /// </summary>
      public UnitsFrameworkInitializationExecption ()
         {
           
         }
      
      /// <summary>
      /// Creates the exception with the given message.
      /// </summary>
      /// <param name="message"> should denote a severe Programmer problem in the Initialization code</param>
      public UnitsFrameworkInitializationExecption (string message)
         : base(message)
         {
         }
      
      /// <summary>
      /// Creates the exception with the given message and the exception that caused it.
      /// </summary>
      /// <param name="message">should denote a severe Programmer problem in the Initialization code</param>
      /// <param name="innerException">innerException that was thrown and needs to be contained within this new Exception</param>
      public UnitsFrameworkInitializationExecption (string message, Exception innerException)
         : base(message, innerException)
         {
         }

      /// <summary>
      ///  Special Serialization Constructors that shouldn't need to be called explicitly 
      /// </summary>
      protected UnitsFrameworkInitializationExecption (SerializationInfo serializationInfo, StreamingContext streamingContext) 
         : base(serializationInfo, streamingContext)
         {
         }
      #endregion
      }
   }
