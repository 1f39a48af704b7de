using Uno.Extensions;
using Uno;
using Uno.UI.Converters;
using Uno.UI.DataBinding;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

#pragma warning disable 105

#pragma warning disable 108
namespace NotificationClient.Skia.Wpf
{
	// No design-time helpers for this "AutomationPeerBindable" type
internal static class _AutomationPeerBindable
{
	internal static IBindableType Create()
		=> Create(null);
	internal static IBindableType Create(BindableType parent)
	{
		var bindableType = parent ?? new BindableType(6, typeof(Microsoft.UI.Xaml.Automation.Peers.AutomationPeer));

		if(parent is null) bindableType.AddActivator(() => new Microsoft.UI.Xaml.Automation.Peers.AutomationPeer());

		bindableType.AddProperty("EventsSource", typeof(Microsoft.UI.Xaml.Automation.Peers.AutomationPeer), (object instance, DependencyPropertyValuePrecedences? precedence) => ((Microsoft.UI.Xaml.Automation.Peers.AutomationPeer)instance).EventsSource, (object instance, object value, DependencyPropertyValuePrecedences? precedence) => ((Microsoft.UI.Xaml.Automation.Peers.AutomationPeer)instance).EventsSource = (Microsoft.UI.Xaml.Automation.Peers.AutomationPeer)value);
		bindableType.AddProperty("Dispatcher", typeof(Windows.UI.Core.CoreDispatcher), (object instance, DependencyPropertyValuePrecedences? precedence) => ((Microsoft.UI.Xaml.Automation.Peers.AutomationPeer)instance).Dispatcher);
		bindableType.AddProperty("DispatcherQueue", typeof(Microsoft.UI.Dispatching.DispatcherQueue), (object instance, DependencyPropertyValuePrecedences? precedence) => ((Microsoft.UI.Xaml.Automation.Peers.AutomationPeer)instance).DispatcherQueue);
		bindableType.AddProperty("IsStoreInitialized", typeof(bool), (object instance, DependencyPropertyValuePrecedences? precedence) => ((Microsoft.UI.Xaml.Automation.Peers.AutomationPeer)instance).IsStoreInitialized);
		bindableType.AddProperty(Microsoft.UI.Xaml.Automation.Peers.AutomationPeer.DataContextProperty);
		bindableType.AddProperty(Microsoft.UI.Xaml.Automation.Peers.AutomationPeer.TemplatedParentProperty);
		return bindableType;
	}

}

	// No design-time helpers for this "FrameworkElementAutomationPeerBindable" type
internal static class _FrameworkElementAutomationPeerBindable
{
	internal static IBindableType Create()
		=> Create(null);
	internal static IBindableType Create(BindableType parent)
	{
		var bindableType = parent ?? new BindableType(7, typeof(Microsoft.UI.Xaml.Automation.Peers.FrameworkElementAutomationPeer));
		#if !HAS_EXPENSIVE_TRYFINALLY
		_AutomationPeerBindable.Create(bindableType);
		#endif

		if(parent is null) bindableType.AddActivator(() => new Microsoft.UI.Xaml.Automation.Peers.FrameworkElementAutomationPeer());

		bindableType.AddProperty("Owner", typeof(Microsoft.UI.Xaml.UIElement), (object instance, DependencyPropertyValuePrecedences? precedence) => ((Microsoft.UI.Xaml.Automation.Peers.FrameworkElementAutomationPeer)instance).Owner);
		return bindableType;
	}

}

	// No design-time helpers for this "DataGridAutomationPeerBindable" type
internal static class _DataGridAutomationPeerBindable
{
	internal static IBindableType Create()
		=> Create(null);
	internal static IBindableType Create(BindableType parent)
	{
		var bindableType = parent ?? new BindableType(7, typeof(CommunityToolkit.WinUI.UI.Automation.Peers.DataGridAutomationPeer));
		#if !HAS_EXPENSIVE_TRYFINALLY
		_FrameworkElementAutomationPeerBindable.Create(bindableType);
		#endif

		return bindableType;
	}

}

	// No design-time helpers for this "DataGridCellAutomationPeerBindable" type
internal static class _DataGridCellAutomationPeerBindable
{
	internal static IBindableType Create()
		=> Create(null);
	internal static IBindableType Create(BindableType parent)
	{
		var bindableType = parent ?? new BindableType(7, typeof(CommunityToolkit.WinUI.UI.Automation.Peers.DataGridCellAutomationPeer));
		#if !HAS_EXPENSIVE_TRYFINALLY
		_FrameworkElementAutomationPeerBindable.Create(bindableType);
		#endif

		return bindableType;
	}

}

	// No design-time helpers for this "DataGridColumnHeaderAutomationPeerBindable" type
internal static class _DataGridColumnHeaderAutomationPeerBindable
{
	internal static IBindableType Create()
		=> Create(null);
	internal static IBindableType Create(BindableType parent)
	{
		var bindableType = parent ?? new BindableType(7, typeof(CommunityToolkit.WinUI.UI.Automation.Peers.DataGridColumnHeaderAutomationPeer));
		#if !HAS_EXPENSIVE_TRYFINALLY
		_FrameworkElementAutomationPeerBindable.Create(bindableType);
		#endif

		return bindableType;
	}

}

	// No design-time helpers for this "DataGridColumnHeadersPresenterAutomationPeerBindable" type
internal static class _DataGridColumnHeadersPresenterAutomationPeerBindable
{
	internal static IBindableType Create()
		=> Create(null);
	internal static IBindableType Create(BindableType parent)
	{
		var bindableType = parent ?? new BindableType(7, typeof(CommunityToolkit.WinUI.UI.Automation.Peers.DataGridColumnHeadersPresenterAutomationPeer));
		#if !HAS_EXPENSIVE_TRYFINALLY
		_FrameworkElementAutomationPeerBindable.Create(bindableType);
		#endif

		return bindableType;
	}

}

	// No design-time helpers for this "DataGridDetailsPresenterAutomationPeerBindable" type
internal static class _DataGridDetailsPresenterAutomationPeerBindable
{
	internal static IBindableType Create()
		=> Create(null);
	internal static IBindableType Create(BindableType parent)
	{
		var bindableType = parent ?? new BindableType(7, typeof(CommunityToolkit.WinUI.UI.Automation.Peers.DataGridDetailsPresenterAutomationPeer));
		#if !HAS_EXPENSIVE_TRYFINALLY
		_FrameworkElementAutomationPeerBindable.Create(bindableType);
		#endif

		return bindableType;
	}

}

	// No design-time helpers for this "DataGridGroupItemAutomationPeerBindable" type
internal static class _DataGridGroupItemAutomationPeerBindable
{
	internal static IBindableType Create()
		=> Create(null);
	internal static IBindableType Create(BindableType parent)
	{
		var bindableType = parent ?? new BindableType(7, typeof(CommunityToolkit.WinUI.UI.Automation.Peers.DataGridGroupItemAutomationPeer));
		#if !HAS_EXPENSIVE_TRYFINALLY
		_FrameworkElementAutomationPeerBindable.Create(bindableType);
		#endif

		return bindableType;
	}

}

	// No design-time helpers for this "DataGridItemAutomationPeerBindable" type
internal static class _DataGridItemAutomationPeerBindable
{
	internal static IBindableType Create()
		=> Create(null);
	internal static IBindableType Create(BindableType parent)
	{
		var bindableType = parent ?? new BindableType(7, typeof(CommunityToolkit.WinUI.UI.Automation.Peers.DataGridItemAutomationPeer));
		#if !HAS_EXPENSIVE_TRYFINALLY
		_FrameworkElementAutomationPeerBindable.Create(bindableType);
		#endif

		return bindableType;
	}

}

	// No design-time helpers for this "DataGridRowAutomationPeerBindable" type
internal static class _DataGridRowAutomationPeerBindable
{
	internal static IBindableType Create()
		=> Create(null);
	internal static IBindableType Create(BindableType parent)
	{
		var bindableType = parent ?? new BindableType(7, typeof(CommunityToolkit.WinUI.UI.Automation.Peers.DataGridRowAutomationPeer));
		#if !HAS_EXPENSIVE_TRYFINALLY
		_FrameworkElementAutomationPeerBindable.Create(bindableType);
		#endif

		return bindableType;
	}

}

	// No design-time helpers for this "DataGridRowGroupHeaderAutomationPeerBindable" type
internal static class _DataGridRowGroupHeaderAutomationPeerBindable
{
	internal static IBindableType Create()
		=> Create(null);
	internal static IBindableType Create(BindableType parent)
	{
		var bindableType = parent ?? new BindableType(7, typeof(CommunityToolkit.WinUI.UI.Automation.Peers.DataGridRowGroupHeaderAutomationPeer));
		#if !HAS_EXPENSIVE_TRYFINALLY
		_FrameworkElementAutomationPeerBindable.Create(bindableType);
		#endif

		return bindableType;
	}

}
}

#pragma warning restore 108
