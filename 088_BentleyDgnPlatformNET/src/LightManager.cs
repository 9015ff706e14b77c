using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;
using DPLib = Bentley.DgnPlatform;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Signature of handlers for OnLightSetupSaved; sharedSettingsSaved carries the flag passed to
    /// the save, so handlers can tell whether the settings common to a shared cell file and the
    /// active model were written.
    /// </summary>
    public delegate void OnLightSetupSavedEventHandler(LightSetup setup, bool sharedSettingsSaved, DgnModel model);

    /// <summary>
    /// Event args for when a LightSetup is deleted
    /// </summary>
    public delegate void OnLightSetupDeletedEventHandler(LightSetup setup, DgnModel model);

    /// <summary>
    /// Event args for when a LightSetup is activated in a model
    /// </summary>
    public delegate void OnLightSetupActivatedEventHandler(LightSetup setup, DgnModel model);

    /// <summary>
    /// Event args for when a Light Element is saved
    /// </summary>
    public delegate void OnLightElementSavedEventHandler(LightElement light);

    /// <summary>
    /// Event args for when a Light Element is deleted
    /// </summary>
    public delegate void OnLightElementDeletedEventHandler(LightElement light);

    /// <summary>
    /// Provides functionality for managing lighting.
    /// </summary>
    public partial class LightManager
        {
        /// <summary>
        /// Pointer to a native listener; nothing shown here sets or reads it, so any hookup happens
        /// in another part of this partial class.
        /// </summary>
        private static unsafe LightListener* s_lightListenerP;

        /// <summary>Occurs when a light setup is saved to a model.</summary>
        public static event OnLightSetupSavedEventHandler OnLightSetupSaved 
            {
            // The add and remove accessors rebuild the multicast delegate with Delegate.Combine
            // and Delegate.Remove on a plain static field, so concurrent subscription from several
            // threads can lose a handler.
            add { s_psOnLightSetupSaved = (OnLightSetupSavedEventHandler)Delegate.Combine(s_psOnLightSetupSaved, value); }
            remove { s_psOnLightSetupSaved = (OnLightSetupSavedEventHandler)Delegate.Remove(s_psOnLightSetupSaved, value); }
            }

        /// <summary>
        /// Raises the OnLightSetupSaved event.
        /// </summary>
        public static void raise_OnLightSetupSaved(LightSetup setup, [MarshalAs(UnmanagedType.U1)] bool sharedSettingsSaved, DgnModel model)
            {
            // The field is public and is only null when no handler is attached; the null check
            // keeps raising with no subscribers from throwing.
            if (null != s_psOnLightSetupSaved)
                s_psOnLightSetupSaved(setup, sharedSettingsSaved, model);
            }
            
        /// <summary>
        /// Event Called when a light setup is saved to the model
        /// </summary>
        public static OnLightSetupSavedEventHandler s_psOnLightSetupSaved = null;
        
        /// <summary>Occurs when a light setup is deleted from a model.</summary>
        public static event OnLightSetupDeletedEventHandler OnLightSetupDeleted 
            {
            add { s_psOnLightSetupDeleted = (OnLightSetupDeletedEventHandler)Delegate.Combine(s_psOnLightSetupDeleted, value); }
            remove { s_psOnLightSetupDeleted = (OnLightSetupDeletedEventHandler)Delegate.Remove(s_psOnLightSetupDeleted, value); }
            }

        /// <summary>
        /// Raises the OnLightSetupDeleted event.
        /// </summary>
        public static void raise_OnLightSetupDeleted(LightSetup setup, DgnModel model)
            {
            if (null != s_psOnLightSetupDeleted)
                s_psOnLightSetupDeleted(setup, model);
            }

        /// <summary>
        /// Event Called when a light setup is deleted from the model
        /// </summary>
        public static OnLightSetupDeletedEventHandler s_psOnLightSetupDeleted = null;

        /// <summary>Occurs when a light setup is activated in a model.</summary>
        public static event OnLightSetupActivatedEventHandler OnLightSetupActivated 
            {
            add { s_psOnLightSetupActivated = (OnLightSetupActivatedEventHandler)Delegate.Combine(s_psOnLightSetupActivated, value); }
            remove { s_psOnLightSetupActivated = (OnLightSetupActivatedEventHandler)Delegate.Remove(s_psOnLightSetupActivated, value); }
            }

        /// <summary>
        /// Raises the OnLightSetupActivated event.
        /// </summary>
        public static void raise_OnLightSetupActivated(LightSetup setup, DgnModel model)
            {
            if (null != s_psOnLightSetupActivated)
                s_psOnLightSetupActivated(setup, model);
            }

        /// <summary>
        /// Event Called when a light setup is activated in the model
        /// </summary>
        public static OnLightSetupActivatedEventHandler s_psOnLightSetupActivated = null;

        /// <summary>Occurs when a light element is saved.</summary>
        public static event OnLightElementSavedEventHandler OnLightElementSaved 
            {
            add { s_psOnLightElementSaved = (OnLightElementSavedEventHandler)Delegate.Combine(s_psOnLightElementSaved, value); }
            remove { s_psOnLightElementSaved = (OnLightElementSavedEventHandler)Delegate.Remove(s_psOnLightElementSaved, value); }
            }

        /// <summary>
        /// Raises the OnLightElementSaved event.
        /// </summary>
        public static void raise_OnLightElementSaved(LightElement light)
            {
            if (null != s_psOnLightElementSaved)
                s_psOnLightElementSaved(light);
            }

        /// <summary>
        /// Event Called when a light element is saved
        /// </summary>
        public static OnLightElementSavedEventHandler s_psOnLightElementSaved = null;

        /// <summary>Occurs when a light element is deleted.</summary>
        public static event OnLightElementDeletedEventHandler OnLightElementDeleted 
            {
            add { s_psOnLightElementDeleted = (OnLightElementDeletedEventHandler) Delegate.Combine(s_psOnLightElementDeleted, value); }
            remove { s_psOnLightElementDeleted = (OnLightElementDeletedEventHandler) Delegate.Remove(s_psOnLightElementDeleted, value); }
            }

        /// <summary>
        /// Raises the OnLightElementDeleted event.
        /// </summary>
        public static void raise_OnLightElementDeleted(LightElement light)
            {
            if (null != s_psOnLightElementDeleted)
                s_psOnLightElementDeleted(light);
            }
        /// <summary>
        /// Event Called when a light element is deleted
        /// </summary>
        public static OnLightElementDeletedEventHandler s_psOnLightElementDeleted = null;
        /// <summary>
        /// A callback for knowing when light settings are saved.
        /// </summary>
        internal static void AnnounceLightSetupSaved(LightSetup lightSetup, [MarshalAs(UnmanagedType.U1)] bool sharedSettingsSaved, DgnModel model)
            {
            // Handlers run synchronously on the calling thread, so an exception from a handler
            // propagates out of this callback before the KeepAlive calls run.
            raise_OnLightSetupSaved(lightSetup, sharedSettingsSaved, model);

            // Keeps the managed wrappers reachable until the handlers have returned, so their
            // finalizers cannot release the native objects while a handler still uses them.
            GC.KeepAlive(lightSetup);
            GC.KeepAlive(model);
            }

        /// <summary>
        /// A callback for knowing when light settings are deleted.
        /// </summary>
        internal static void AnnounceLightSetupDeleted(LightSetup lightSetup, DgnModel model)
            {
            // Same pattern as the saved callback: raise first, then keep both wrappers alive past
            // the handler calls.
            raise_OnLightSetupDeleted(lightSetup, model);

            GC.KeepAlive(lightSetup);
            GC.KeepAlive(model);
            }

        /// <summary>
        /// A callback for knowing when light settings are activated in a model.
        /// </summary>
        internal static void AnnounceLightSetupActivated(LightSetup lightSetup, DgnModel model)
            {
            // Handlers see the setup that has just been made active for the model.
            raise_OnLightSetupActivated(lightSetup, model);

            GC.KeepAlive(lightSetup);
            GC.KeepAlive(model);
            }

        /// <summary>
        /// A callback for knowing when a light element is saved.
        /// </summary>
        internal static void AnnounceLightElementSaved(LightElement light)
            {
            // The light wrapper must outlive the handlers, because they may read its native
            // element.
            raise_OnLightElementSaved(light);

            GC.KeepAlive(light);
            }

        /// <summary>
        /// A callback for knowing when a light element is deleted.
        /// </summary>
        internal static void AnnounceLightElementDeleted(LightElement light)
            {
            // For a delete, handlers get the light before the wrapper can be collected; whether
            // its native element is still readable depends on the engine.
            raise_OnLightElementDeleted(light);

            GC.KeepAlive(light);
            }

        /// <summary>
        /// Inherit the environment and create new lighting.
        /// <para> 
        /// The function combines the environment into the lightSetup, generates lighting for the file border, 
        /// sets up and renders cameras for top front and right, places the lights and cameras in the model, 
        /// and saves the settings on the model.   
        /// </para>
        /// </summary>
        /// <param name="setup">setup already instantiated, for which lighting is inherited from application settings</param>
        /// <param name="model">The DgnModel to be inherit environmental settings from</param>
        /// <returns>SUCCESS if the creation and save were successful </returns>
        public unsafe static BentleyStatus ConfigureLightSetupFromLegacySettings(LightSetup setup, DgnModel model)
            {
            // Only the setup is checked here; a null model is passed through as the native model
            // pointer unchecked.
            StatusHandler.VerifyNotNull(setup, "lightSetup");
            DPLib.LightSetup* lightSetupP = setup.GetNativeP();
            DPLib.DgnModel* modelP = DgnModel.GetNativeDgnModelP(model, false);
            // The native status code is cast straight to BentleyStatus, so any value the engine
            // returns reaches the caller unchanged.
            BentleyStatus retVal = (BentleyStatus)PInvoke.ConfigureLightSetupFromLegacySettings(m_ptr, lightSetupP, modelP);
            // The native pointers taken above are only valid while these wrappers stay alive, so
            // KeepAlive must follow the native call, not precede it.
            GC.KeepAlive(setup);
            GC.KeepAlive(model);
            return retVal;
            }

        /// <summary>
        /// Attempts to find a LightElement in the cache of LightElements loaded into memory for a DgnModel
        /// </summary>
        /// <param name="modelRef">The DgnModelRef to find the light</param>
        /// <param name="lightId">The ID of the LightElement to find</param>
        /// <returns>The LightElement if found in cache otherwise null.  Note: don't assume the element is valid because it's in the cache. 
        /// If delete event is not generated the element could be deleted causing an application crash.</returns>
        public static LightElement FindCachedLightInModelRef(ElementId lightId, DgnModelRef modelRef)
            {
            // Scans only the lights already loaded for the model reference; a null collection
            // means there is nothing cached and the lookup yields null.
            LightElementCollection lights = LightManager.FindLightsInModelRef(modelRef);
            if (null == lights)
                return null;

            foreach (var light in lights)
                {
                // Match is by element id, and the first match wins; a light not yet loaded into
                // the cache is never found here.
                if (lightId == light.GetElement().ElementId)
                    {
                    GC.KeepAlive(light);
                    return light;
                    }
                }

            return null;
            }

        /// <summary>
        /// Saves a LightSetup to the model and updates all Items that reference it.  
        /// <para>Note:  This will also save environment settings to the model.</para>
        /// </summary>
        /// <param name="setup">setup already instantiated, for which lighting is inherited from application settings</param>
        /// <param name="saveSharedSettings">If true, save settings that are common to both a shared cell file and active model.
        /// If false, the shared settings are not not changed.</param>
        /// <param name="model">The model to save this setup to.</param>
        /// <returns>SUCCESS if the creation and save were successful</returns>
        /// <remarks>
        /// When saveSharedSettings is false:
        /// It is up to the caller to save the setup back to the model after changing the common settings back form the setting stored in the model.
        ///
        /// When this function sets new settings, it updates the shared settings, but the caller needs to set those setting back to the locally stored ones
        /// after calling this function if the setup is used for saving a local settings afterwards.</remarks>
        public unsafe static BentleyStatus SaveSetupToModel(LightSetup setup, [MarshalAs(UnmanagedType.U1)] bool saveSharedSettings, DgnModel model)
            {
            // Same argument handling as ConfigureLightSetupFromLegacySettings: the setup must not
            // be null, the model is not checked.
            StatusHandler.VerifyNotNull(setup, "lightSetup");
            DPLib.LightSetup* lightSetupP = setup.GetNativeP();
            DPLib.DgnModel* modelP = DgnModel.GetNativeDgnModelP(model, false);
            // saveSharedSettings is marshalled as a one-byte bool to match the native signature.
            BentleyStatus retVal = (BentleyStatus)PInvoke.SaveSetupToModel(m_ptr, lightSetupP, saveSharedSettings, modelP);
            GC.KeepAlive(setup);
            GC.KeepAlive(model);
            return retVal;
            }

        /// <summary>Sets the specified LightSetup as the active LightSetup for the given DgnModel.</summary>
        /// <param name="setup">The LightSetup that will be set as the active LightSetup.</param>
        /// <param name="model">The DgnModel for which to set the LightSetup</param>
        public unsafe static void SetActiveLightSetupForModel(LightSetup setup, DgnModel model)
            {
            StatusHandler.VerifyNotNull(setup, "lightSetup");
            DPLib.LightSetup* lightSetupP = setup.GetNativeP();
            DPLib.DgnModel* modelP = DgnModel.GetNativeDgnModelP(model, false);
            // Returns nothing, so a failure in the native call cannot be seen by the caller.
            PInvoke.SetActiveLightSetupForModel(m_ptr, lightSetupP, modelP);
            GC.KeepAlive(setup);
            GC.KeepAlive(model);
            }

        /// <summary>Gets the light setups of a model</summary>
        /// <param name="model">The DgnModelRef from which the light setups will be obtained</param>
        /// <returns>The light setups contained in the model</returns>
        public unsafe static LightSetupCollection GetLightSetupsInModelRef(DgnModelRef model)
            {
            DPLib.DgnModelRef* modelP = DgnModelRef.GetNativeDgnModelRefP(model, false);
            // The collection is created empty and filled by the native call; if the model has no
            // setups, it is returned empty, not null.
            LightSetupCollection setups = new LightSetupCollection();
            PInvoke.GetLightSetupsInModelRef(m_ptr, setups.GetNativeP(), modelP);
            // Keeps the collection alive across the native fill, since only its native pointer was
            // handed over.
            GC.KeepAlive(setups);
            GC.KeepAlive(model);
            return setups;
            }

        /// <summary>Converts a Ward scale to an adaptation level.</summary>
        /// <param name="lumScale">The ward scale.</param>
        /// <returns>The adaptation level</returns>
        public static double GetAdaptationFromWardScale(double lumScale)
            {
            // Pure pass-through to the engine; no range check is applied to lumScale.
            return PInvoke.GetAdaptationFromWardScale(lumScale);
            }
        }
    }
