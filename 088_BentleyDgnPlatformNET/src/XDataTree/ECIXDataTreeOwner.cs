/*
 * Holds a native XDataTreeOwner pointer so managed code can carry it and hand it back unchanged to
 * native calls; nothing in this class frees it.
 */
using System;
using System.Collections.Generic;


namespace Bentley.DgnPlatformNET.XDataTree
	{
	public partial class ECIXDataTreeOwner
		{

		private unsafe Bentley.DgnPlatform.XDataTreeOwner*	m_dataTreeOwner;
        private Dictionary<Bentley.ECObjects.Schema.IECClass, IntPtr> m_managedClassToNativeStandaloneEnablerCache;

        public unsafe ECIXDataTreeOwner(Bentley.DgnPlatform.XDataTreeOwner* owner)
			{
			this.m_dataTreeOwner = owner;
			}

		public unsafe Bentley.DgnPlatform.XDataTreeOwner* GetIXDataTreeOwner()
			{
			return this.m_dataTreeOwner;
			}
		}
	}
