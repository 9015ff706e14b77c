/*
 * Declares the callback signatures used for clash-detection events: active group changes, adding a
 * property value to a grid, viewer operations, viewer setting changes and viewer state changes.
 */
using System;

namespace Bentley.ClashDetection
	{
	public delegate void ActiveGroupChangedEventHandler(object sender, ActiveGroupChangedEventArgs e);

	public delegate void AddPropertyToGridDelegate(Bentley.ECObjects.Instance.IECPropertyValue propertyValue);

	internal delegate void ViewerOperationEventHandler<TYPE_ARGS>(IViewerOperation<TYPE_ARGS> operation, TYPE_ARGS args) where TYPE_ARGS : ViewerOperationArgs;

	internal delegate void ViewerSettingChangedEventHandler(IViewerSettingAccessor setting, ViewerSettingChangedEventArgs args);

	internal delegate void ViewerStateChangedEventHandler(ViewerState state, EventArgs args);
	}
