/*
 * Builds SwipeItem's binding metadata without calling any base builder, so the instance holds only
 * what is added here. Three plain properties are registered by name, type and a getter lambda that
 * casts the target to SwipeItem. The rest are dependency properties given by their fields. As in
 * the other builders, the activator is added only when a null argument caused the instance to be
 * created here.
 */
using Uno.UI.DataBinding;
using Windows.UI.Core;
using Microsoft.UI.Xaml;

#pragma warning disable 1591

namespace BindableTypes.Controls {
	/// <summary>
	/// Implementation of the BindableType for SwipeItem.
	/// </summary>
	internal static class SwipeItemBindableType {
		/// <summary>
		/// Creates a new instance of the SwipeItem bindable type.
		/// </summary>
		internal static IBindableType Build() {
			return Build(null);
		}

		/// <summary>
		/// Initializes an existing or new instance of the SwipeItem bindable type.
		/// </summary>
		internal static IBindableType Build(BindableType baseType) {
			// No base builder runs after this line, unlike the Control- or Panel-based builders.
			var instance = baseType ?? new BindableType(12, typeof(Microsoft.UI.Xaml.Controls.SwipeItem));
			
			if (baseType == null) {
				instance.AddActivator(
					static () => new Microsoft.UI.Xaml.Controls.SwipeItem()
				);
			}

			// The getter ignores precedence and casts target to SwipeItem. Any other object makes
			// the cast throw InvalidCastException. CoreDispatcher is recorded as the declared
			// type.
			instance.AddProperty(
				"Dispatcher",
				typeof(CoreDispatcher),
				static (object target, DependencyPropertyValuePrecedences? precedence) => ((Microsoft.UI.Xaml.Controls.SwipeItem)target).Dispatcher
			);

			instance.AddProperty(
				"DispatcherQueue",
				typeof(Microsoft.UI.Dispatching.DispatcherQueue),
				static (object target, DependencyPropertyValuePrecedences? precedence) => ((Microsoft.UI.Xaml.Controls.SwipeItem)target).DispatcherQueue
			);

			// IsStoreInitialized is registered with typeof(bool). The getter's result is returned
			// as object, so the bool is boxed.
			instance.AddProperty(
				"IsStoreInitialized",
				typeof(bool),
				static (object target, DependencyPropertyValuePrecedences? precedence) => ((Microsoft.UI.Xaml.Controls.SwipeItem)target).IsStoreInitialized
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SwipeItem.BackgroundProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SwipeItem.BehaviorOnInvokedProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SwipeItem.CommandProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SwipeItem.CommandParameterProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SwipeItem.ForegroundProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SwipeItem.IconSourceProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SwipeItem.TextProperty
			);

			// DataContext and TemplatedParent are added directly on this instance, because no base
			// builder runs for SwipeItem.
			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SwipeItem.DataContextProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SwipeItem.TemplatedParentProperty
			);

			return instance;
		}
	}
}

#pragma warning restore 1591
