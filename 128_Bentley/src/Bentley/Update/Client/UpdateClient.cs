using System;
using System.Linq;
using System.Threading;
using BU1 = Bentley.Update.Data;
using Bentley.AppInstall;
using System.Windows.Threading;

namespace Bentley.Update.Client
    {
    /// <summary>
    /// singleton wrapper class on UpdateClient model.
    /// 
    /// Note: 
    /// There can only be one UpdateClient model running at any time. 
    /// </summary>
    public sealed class UpdateClient
        {
        /// <summary>
        /// Lazily created without locking; concurrent first calls to Client could each create an
        /// instance.
        /// </summary>
        private static UpdateClient     m_updateClient;
        /// <summary>
        /// Serialises access to the window across the caller and the window thread.
        /// </summary>
        private         Object          m_workingOnWindow           =   new object();

        internal                        UpdateClientView    m_updateClientView = null;
        internal                        Thread              m_uiThread         = null;

        //==========================================================================================================                 
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateClient"/> class.
        /// </summary>
        private UpdateClient ()
            {
            IsShowingWindow = false;
            }

        static UpdateClient ()
            {
            }

        #endregion

        //=========================================================================================================
        /// <summary>
        /// Gets the Bentley Update Client
        /// </summary>
        public static UpdateClient                  Client
            {
            get
                {
                if (m_updateClient == null)
                    {
                    m_updateClient = new UpdateClient();
                    }
                return m_updateClient;
                }
            }

        //=========================================================================================================
        // determines if the window is being shown or not
        public  Boolean             IsShowingWindow
            {
            get;
            private set;
            }

        //=========================================================================================================
        // allows this client to show the update client window
        public void                ShowWindow ()
            {
            try
                {
                // If a window thread already exists, the window is brought forward on its own
                // dispatcher instead of a second one being opened.
                if (m_uiThread != null)
                    {
                    Dispatcher dispatcher = Dispatcher.FromThread(m_uiThread);
                    if (dispatcher != null)
                    dispatcher.BeginInvoke((System.Action)( () => 
                        {
                        lock(m_workingOnWindow)
                        {
                            if (m_updateClientView != null)
                            m_updateClientView.Activate();
                        }
                    }));
                    }
                else
                    {
                    m_uiThread = null;
                    // Each window runs on its own STA thread with its own dispatcher, as WPF
                    // requires; ShowDialog keeps the message loop running until the window closes.
                    m_uiThread = new Thread (() =>
                        {
                        lock (m_workingOnWindow)
                            {
                            if (m_updateClientView == null)
                                {
                                m_updateClientView = new UpdateClientView();
                                m_updateClientView.Closed += UpdateClientView_Closed;
                                }
                            IsShowingWindow = true;
                        
                            // The lock is held for the whole modal session, so the Activate and
                            // close callbacks, which run on this same thread, re-enter it through
                            // reentrant Monitor locking.
                            m_updateClientView.ShowDialog();
                            }
                        });
                    m_uiThread.SetApartmentState(System.Threading.ApartmentState.STA);
                    m_uiThread.Start();
                    }
                }
            catch(Exception e)
                {
                LoggerManager.GetLogger().Error("UpdateClient.ShowWindow (): Failed to show window with error {0} ", e.ToString());               
                }            
            }

        // allows this client to show the update client window
        // just like ShowWindow except it will wait for the thread to 
        // complete which will allow us to additional actions based on 
        // result of window closing.
        public void                JoinShowWindow ()
            {
            this.ShowWindow ();
            // Waits for the window thread to end so the caller can act after the window closes.
            if (m_uiThread != null)
                m_uiThread.Join();            
            }

        // close the client class if it is open
        public void                 CloseWindow ()
            {
            if(m_uiThread != null)
                {
                Dispatcher dispatcher = Dispatcher.FromThread(m_uiThread);
                if (dispatcher != null)
                dispatcher.BeginInvoke((System.Action)(() =>
                   {
                       lock(m_workingOnWindow)
                        {
                          if (m_updateClientView != null)
                            {                             
                                // Setting DialogResult closes the modal window, which leads to
                                // UpdateClientView_Closed.
                                m_updateClientView.DialogResult = true;
                            }
                        }
                }));
            }            
        }

        //====================================================================
        // fired off when the window is closed without cancelling request
        // reset our window state.
        private void            UpdateClientView_Closed (object sender, System.EventArgs e)
            {
            // Listeners are notified before the state is reset, so during the event the window
            // still appears open.
            if (ClosingWindow != null)
                ClosingWindow (this, new CloseWindowEventArgs());

            this.m_updateClientView.Closed -= this.UpdateClientView_Closed;

            // Runs on the window thread, so it stops that thread's dispatcher; this ends the
            // thread and fires ShutdownStarted, which disposes the view models.
            Dispatcher.CurrentDispatcher.InvokeShutdown ();

            //close the session if we are no longer working
            if (!UpdateClientModel.Model.IsSessionWorking)            
                UpdateClientModel.Model.CloseSession (false);            
            
            // Cleared last so a later ShowWindow creates a fresh window and thread.
            m_updateClientView  = null;
            m_uiThread          = null;
            IsShowingWindow     = false;
                        
            }

        //=========================================================================================================
        public event                EventHandler<CloseWindowEventArgs>
                                                            ClosingWindow;

        }        
    
    /// <summary>
    /// close window event arguments
    /// </summary>
    public class CloseWindowEventArgs : EventArgs
        {
        }
    }
