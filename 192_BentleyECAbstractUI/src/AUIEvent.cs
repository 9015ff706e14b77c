using System;

using Bentley.ECSystem;
using Bentley.ECSystem.Extensibility;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Schema;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;

namespace Bentley.EC.AbstractUI
	{
	/// <summary>
	/// Base type for AUI "GEN Events"
	/// </summary>
	/// <remarks>
	/// GEN Event class names are "AUIEvent.EventCode"
	/// </remarks>
	public abstract class AUIEvent : ECEvent
		{
		/// <summary>AUIEvent Application Name</summary>
		[CLSCompliant ( false )]
		public readonly static string APPLICATION = "Bentley.EC.AbstractUI.AUIEvent";

		/// <summary>AUIEvent Application Name</summary>
		public override string Application
			{
			// Every AUI event reports the same application name; events are told apart by
			// EventCode.
			[System.Diagnostics.DebuggerStepThrough]
			get { return APPLICATION; }
			}

		/// <summary>AUIEvent construction</summary>
		protected AUIEvent ( ECSession session, Object source, Object eventHub, RepositoryConnection connection )
			{
			// The full constructor requires a session and connection; the shorter one leaves both
			// null.
			if ( session == null )
				throw ThrowingPolicy.Apply ( new ArgumentNullException ( "session" ) );
			if ( connection == null )
				throw ThrowingPolicy.Apply ( new ArgumentNullException ( "connection" ) );

			m_session = session;
			m_source = source;
			m_eventHub = eventHub;
			m_connection = connection;
			}

		/// <summary>AUIEvent construction</summary>
		protected AUIEvent ( Object source, Object eventHub )
			{
			m_source = source;
			m_eventHub = eventHub;
			}

		private ECSession m_session;

		/// <summary>ECSession.</summary>
		public ECSession Session
			{
			[System.Diagnostics.DebuggerStepThrough]
			get { return m_session; }
			}

		private Object m_source;

		/// <summary>Main Event source.</summary>
		public Object Source
			{
			[System.Diagnostics.DebuggerStepThrough]
			get { return m_source; }
			}

		private Object m_eventHub;

		/// <summary>Main Event Hub.</summary>
		public Object EventHub
			{
			[System.Diagnostics.DebuggerStepThrough]
			get { return m_eventHub; }
			}

		private RepositoryConnection m_connection;

		/// <summary>RepositoryConnection.</summary>
		public RepositoryConnection RepositoryConnection
			{
			[System.Diagnostics.DebuggerStepThrough]
			get { return m_connection; }
			}
		};

	/// <summary>
	/// Base type for events indicating selection or activation of a <see cref="AUIDisplayItem"/>..
	/// </summary>
	public abstract class KeyEvent : AUIEvent
		{
		/// <summary>
		/// The key is stored separately from the display item, so the two need not match and either
		/// may be null.
		/// </summary>
		private ECTypedKey m_typedKey;
		private AUIDisplayItem m_displayItem;

		protected KeyEvent ( ECSession session, Object source, Object eventHub, RepositoryConnection connection, ECTypedKey typedKey, AUIDisplayItem displayItem )
			:
			base ( session, source, eventHub, connection )
			{
			m_typedKey = typedKey;
			m_displayItem = displayItem;
			}
		
		/// <summary>
		/// Keyed item that is the subject of the event notification.
		/// </summary>
		public ECTypedKey TypedKey
			{
			[System.Diagnostics.DebuggerStepThrough]
			get { return m_typedKey; }
			}

		/// <summary>
		/// The <see cref="AUIDisplayItem"/> for the selected or active item.
		/// </summary>
		public AUIDisplayItem DisplayItem
			{
			[System.Diagnostics.DebuggerStepThrough]
			get { return m_displayItem; }
			}
		}

	/// <summary>
	/// Used to notify listeners that a key has been selected.
	/// </summary>
	/// <remarks>This event indicates that some object associated with the key has been selected (perhaps only by clicking), but may not be activated.</remarks>
	public class KeySelectedEvent : KeyEvent
		{
		/// <summary>Event Code, unique for the event handler.</summary>
		[CLSCompliant ( false )]
		public const int EVENTCODE = 0;

		/// <summary>
		/// Code 0 separates selection from activation, which uses code 1, within this application.
		/// </summary>
		public override int EventCode
			{
			[System.Diagnostics.DebuggerStepThrough]
			get { return EVENTCODE; }
			}
			
		public KeySelectedEvent ( ECSession session, Object source, Object eventHub, RepositoryConnection connection, ECTypedKey typedKey, AUIDisplayItem displayItem )
			:
			base ( session, source, eventHub, connection, typedKey, displayItem )
			{
			}
		}

	/// <summary>
	/// Used to notify listeners that a key has been activated, and the context of the activation.
	/// </summary>
	/// <remarks>This event indicates that some object associated with the key has been activated, but may not be selected.</remarks>
	public class KeyActivatedEvent : KeyEvent
		{
		/// <summary>Event Code, unique for the event handler.</summary>
		[CLSCompliant ( false )]
		public const int EVENTCODE = 1;

		/// <summary>
		/// Code 1 marks activation; it must stay distinct from the selection code 0.
		/// </summary>
		public override int EventCode
			{
			[System.Diagnostics.DebuggerStepThrough]
			get { return EVENTCODE; }
			}

		public KeyActivatedEvent ( ECSession session, Object source, Object eventHub, RepositoryConnection connection, ECTypedKey typedKey, AUIDisplayItem displayItem )
			:
			base ( session, source, eventHub, connection, typedKey, displayItem )
			{
			}
		}
	}
