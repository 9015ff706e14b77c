using System;

using Bentley.Structural.PropertyCatalog.Client;
using Bentley.Structural.PropertyCatalog.Diagnostics;

namespace Bentley.Structural.Ism.ApiImp
{
   static class IsmSpc
   {
      #region External Interface

      #endregion //External Interface


      #region Internal Functions

      #region Execution

      // Private helper method to call from the static constructor
      private static void InternalInitialize()
      {
         //Try and log diagnostics information about the SPC, but
         //do not care about the outcome.
         //Only do this in the API, because it has access to the diagnostics
         //dll. We don't want to have to ship that diagnostics dll all over the place
         //Also, only write the output into a file if there is a problem.
         SpcDiagnostics spcDiagnostics = null;
         string loggingClientName = String.Format("ISM API CLR v{0}", Environment.Version.ToString(3));
         try
         {
            spcDiagnostics = new SpcDiagnostics();
            spcDiagnostics.OnDiagnosticsMessage += SpcLogger;
            spcDiagnostics.RunDiagnostics(loggingClientName);
         }
         catch (Exception ex)
         {
            IsmLogger.error("SPC Diagnostics exception. Swallowing exception and continuing");
         }

         try
         {
            // The server version and units are passed to Connect positionally, so the names must
            // line up with the argument order there.
            string serverVersionNumber = "3.*";
            string languageCode = "en-us";
            string lengthUnit = "m";
            string angleUnit = "N";
            string timeUnit = "second";
            string massUnit = "rad";
            string temperatureUnit = "K";
            string clientHandle = SpcConnection.RegisterClient(loggingClientName, languageCode);
            if (clientHandle == null)
            {
                string spcError = "SpcConnection.RegisterClient() returned null";
                IsmExceptionHelper.Throw(spcError);
            }

            SpcClientInfo spcClientInfo = SpcConnection.GetClientInfo(clientHandle);

            if (spcClientInfo == null)
            {
                string spcError = "SpcConnection.GetClientInfo() returned null";
                IsmExceptionHelper.Throw(spcError);
            }

            // Limits catalog deck templates to standard and corrugated decks.
            spcClientInfo.Filter.AddItem("MetalDeckMasterTemplate", "STANDARDDECK");
            spcClientInfo.Filter.AddItem("MetalDeckMasterTemplate", "CORRUGATEDDECK");

            s_spcManager = SpcConnection.Connect(clientHandle, serverVersionNumber,
                                                     lengthUnit, angleUnit, timeUnit, temperatureUnit, massUnit);

            if (s_spcManager == null)
            {
               string spcError = "SpcConnection.Connect() returned null";
               IsmExceptionHelper.Throw(spcError);
            }

            // Initialize the separate (static) classes for shapes and decks
            IsmSpcSections.InternalInitialize(s_spcManager);
            IsmSpcDecks.InternalInitialize(s_spcManager);
            IsmSpcJoists.InternalInitialize(s_spcManager);
         }
         catch (Exception ex)
         {
            //If we failed the connection, and we have diagnostics, run diagnostics again,
            //but this time write the info out to a file.
            if (spcDiagnostics != null)
            {
               try
               {
                  spcDiagnostics.OnDiagnosticsMessage -= SpcLogger;
                  spcDiagnostics.OnDiagnosticsMessage += SpcErrorLogger;
                  spcDiagnostics.RunDiagnostics(loggingClientName);
               }
               catch (Exception ex2)
               {
                  IsmLogger.error("SPC Diagnostics exception after other exception. Swallowing diagnostics exception and rethrowing other.");
               }
            }
            string spcError = "Failed to find Bentley Structure Property Catalog server";
            // The original failure stays as the inner exception; the static constructor then
            // records it.
            IsmExceptionHelper.Throw(new Exception(spcError, ex));
         }
      }



      #endregion //Execution

      #region Error Logging

      private static void SpcLogger(string msg)
      {
         IsmLogger.info("SPC: " + msg);
      }

      /// <summary>
      /// Used only when the connection failed, so diagnostics then go to the error log.
      /// </summary>
      private static void SpcErrorLogger(string msg)
      {
         IsmLogger.error("SPC: " + msg);
      }

      /// <summary>
      /// Null when the catalog never connected.
      /// </summary>
      public static string GetSpcDataVersion()
      {
         if (s_spcManager == null) { return null; }

         return s_spcManager.DataVersion;
      }

      /// <summary>
      /// Reports the product version of the client assembly file; any failure is logged and returns
      /// null.
      /// </summary>
      public static string GetSpcServerVersion()
      {
         if (s_spcManager == null) { return null; }

         try
         {
            System.Type systemType;
            System.Reflection.Assembly clientAssembly;
            String serverAssemblyLocation;
            System.Diagnostics.FileVersionInfo serverAssemblyVersion;

            systemType = typeof(Bentley.Structural.PropertyCatalog.Client.SpcCatalogManager);
            clientAssembly = systemType.Assembly;
            serverAssemblyLocation = clientAssembly.Location;
            serverAssemblyVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(serverAssemblyLocation);

            return serverAssemblyVersion.ProductVersion;
         }
         catch (Exception exc)
         {
            IsmLogger.error("Failed to retrieve SPC Server version: " + exc.Message);

            return null;
         }
      }

      /// <summary>
      /// Make sure the static constructor completed. If not, throw an exception
      /// If it failed...indicating that we really have a problem.
      /// </summary>
      public static void EnsureInitialized()
      {
         if (s_initializationException != null)
         {
            IsmExceptionHelper.Throw(new Exception("Previous IsmStructurePropertyCatalog initialization failed.", s_initializationException));
         }
      }
      #endregion
      #endregion //Internal Functions

      #region Members

      private static SpcCatalogManager s_spcManager;

      /// <summary>
      /// Set only by the static constructor; non-null means the catalog cannot be used.
      /// </summary>
      public static Exception s_initializationException;

      private static SpcCatalogManager SpcManager
      {
         get
         {
            return s_spcManager;
         }
      }


      /// <summary>
      /// Failures are stored instead of thrown, because an exception escaping a static constructor
      /// would make the type unusable for the rest of the process.
      /// </summary>
      static IsmSpc()
      {
         try
         {
            InternalInitialize();
         }         
         catch(Exception ex)
         {
            s_initializationException = ex;

            //Love to write debug information here about what happened,
            //but that can be very difficult, as even logger may not have
            //been initialized at this point.

            //So, swallow the exception and call EnsureInitialized
            //later, once one of the public functions actually needs
            //the data.
            IsmLogger.error("Swallowing exception in IsmStructurePropertyCatalog static constructor (exception details below)");
            IsmLogger.error(ex);
         }
      }
     
      /// <summary>
      /// Simple function that can be called to just ensure that the static constructor for this class is called. 
      /// </summary>
      internal static void ForceInitialization()
      {
         //Nothing to do, just a function that we want to have in order to
         //make sure that our static constructor has been forced to run at 
         //a predicatble time.
      }

      #endregion //Members

      #region Clear Caches

      /// <summary>
      /// The 33.00.31 exe requires the ability to clear the shape, deck, and joist caches. Javascript
      /// also needs the ability to clear the cache between storing files.
      /// </summary>
      public static void ClearCaches()
      {
         EnsureInitialized();

         // Order follows the order the helpers were initialized in.
         IsmSpcSections.ClearCaches();
         IsmSpcDecks.ClearCaches();
         IsmSpcJoists.ClearCaches();
      }



      #endregion //Clear Caches
   }
}
