/*
 * Builds SwipeItems' binding metadata with no base builder. Every member the instance exposes is
 * therefore added in this method. Six plain properties come first, each with a name, a declared
 * type and a static getter that casts the target to SwipeItems. Three dependency properties
 * follow, given by their fields. Build() passes null, so the instance is created and receives a
 * SwipeItems activator. A supplied instance is extended and returned without one.
 */
using System;
using Uno.UI.DataBinding;
using Windows.UI.Core;
using Microsoft.UI.Xaml;

#pragma warning disable 1591

namespace BindableTypes.Controls {
	
	/// <summary>
	/// Implementation of the BindableType for SwipeItems.
	/// </summary>
	internal static class SwipeItemsBindableType {
		/// <summary>
		/// Creates a new instance of the SwipeItems bindable type.
		/// </summary>
		internal static IBindableType Build() {
			return Build(null);
		}

		/// <summary>
		/// Initializes an existing or new instance of the SwipeItems bindable type.
		/// </summary>
		internal static IBindableType Build(BindableType baseType) {
			// The new-or-supplied choice is made here. The null check below relies on baseType,
			// not on this variable.
			var instance = baseType ?? new BindableType(10, typeof(Microsoft.UI.Xaml.Controls.SwipeItems));
			
			if (baseType == null) {
				instance.AddActivator(
					static () => new Microsoft.UI.Xaml.Controls.SwipeItems()
				);
			}

			// Size is declared as uint and Count as int. Each typeof states the type its getter
			// yields. The value reaches the caller boxed as object.
			instance.AddProperty(
				"Size",
				typeof(uint),
				static (object target, DependencyPropertyValuePrecedences? precedence) => ((Microsoft.UI.Xaml.Controls.SwipeItems)target).Size
			);

			instance.AddProperty(
				"Count",
				typeof(int),
				static (object target, DependencyPropertyValuePrecedences? precedence) => ((Microsoft.UI.Xaml.Controls.SwipeItems)target).Count
			);

			// The getters take no action on precedence. They only read the property from the cast
			// target.
			instance.AddProperty(
				"IsReadOnly",
				typeof(bool),
				static (object target, DependencyPropertyValuePrecedences? precedence) => ((Microsoft.UI.Xaml.Controls.SwipeItems)target).IsReadOnly
			);

			instance.AddProperty(
				"Dispatcher",
				typeof(CoreDispatcher),
				static (object target, DependencyPropertyValuePrecedences? precedence) => ((Microsoft.UI.Xaml.Controls.SwipeItems)target).Dispatcher
			);

			instance.AddProperty(
				"DispatcherQueue",
				typeof(Microsoft.UI.Dispatching.DispatcherQueue),
				static (object target, DependencyPropertyValuePrecedences? precedence) => ((Microsoft.UI.Xaml.Controls.SwipeItems)target).DispatcherQueue
			);

			instance.AddProperty(
				"IsStoreInitialized",
				typeof(bool),
				static (object target, DependencyPropertyValuePrecedences? precedence) => ((Microsoft.UI.Xaml.Controls.SwipeItems)target).IsStoreInitialized
			);

			// Mode, DataContext and TemplatedParent are registered through their
			// dependency-property fields, not by name and getter.
			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SwipeItems.ModeProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SwipeItems.DataContextProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SwipeItems.TemplatedParentProperty
			);

			return instance;
		}
	}
}

#pragma warning restore 1591
