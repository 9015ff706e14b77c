using Bentley.ECObjects.Instance;
namespace Bentley.DesignSync.Interfaces
   {
   /// <summary>
   /// Useful delegate to define changeset instance preprocessor.
   /// If you have registered this preprocessor with change set factory, you can modify the instance 
   /// being passed into the changeset before it is actually written.
   /// </summary>
   /// <param name="changeSetInstance">Instance in the changeset</param>
   /// <param name="sourceInstance">Source instance</param>
   /// <param name="targetInstance">Target instance</param>
   /// <remarks>This is useful to preprocess available instance properties before instance is actually written into changeset</remarks>
   public delegate void ChangeSetPreprocessor(IECInstance changeSetInstance, IECInstance sourceInstance, IECInstance targetInstance);
   }
