using System;

namespace Bentley.ClashDetection
	{
	/// <summary>
	/// Gives access to a single viewer setting value.
	/// </summary>
	internal interface IViewerSettingAccessor
		{
		bool Enabled
			{
			get;
			}

		/// <summary>
		/// GetValue returns an object, so callers cast to the expected type, such as int, bool or
		/// Color.
		/// </summary>
		object GetValue();

		void SetValue(object value);

		/// <summary>
		/// Raised when the value changes; this is what drives the configuration saves.
		/// </summary>
		event ViewerSettingChangedEventHandler OnChanged;
		event EventHandler OnEnabled;
		}
	}
