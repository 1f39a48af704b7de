/*
 * Registers TabView's bindable members on one BindableType instance. The parameterless Build
 * passes null, so the instance is created and receives a TabView activator. Control's builder then
 * adds the inherited members to that same object. Last come the TabView dependency properties,
 * each registered only by its DependencyProperty field. When a caller supplies an instance, the
 * same steps run except the activator, and that instance is returned.
 */
using Uno.UI.DataBinding;
using Microsoft.UI.Xaml;

#pragma warning disable 1591


namespace BindableTypes.Controls {
	/// <summary>
	/// Implementation of the BindableType for TabView.
	/// </summary>
	internal static class TabViewBindableType
	{
		/// <summary>
		/// Creates a new instance of the TabView bindable type.
		/// </summary>
		internal static IBindableType Build()
		{
			// Passing null is what makes the other overload allocate a new BindableType and add
			// the activator.
			return Build(null);
		}

		/// <summary>
		/// Initializes an existing or new instance of the TabView bindable type.
		/// </summary>
		internal static IBindableType Build(BindableType baseType)
		{
			var local = baseType ?? new BindableType(157, typeof(Microsoft.UI.Xaml.Controls.TabView));
			// Control's builder works on this same object, so the inherited members end up on the
			// TabView instance rather than on a separate one.
			global::BindableTypes.Core.ControlBindableType.Build(local);
			
			// Skipped when the caller passed an instance, so no TabView factory is attached to an
			// object the caller created.
			if (baseType == null)
			{
				local.AddActivator(
					static () => new Microsoft.UI.Xaml.Controls.TabView()
				);
			}

			// This overload takes only the DependencyProperty field. No name, type or getter is
			// given, unlike the plain-property form used for StackPanel and SwipeItem.
			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.AddTabButtonCommandProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.AddTabButtonCommandParameterProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.AllowDropTabsProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.CanDragTabsProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.CanReorderTabsProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.CloseButtonOverlayModeProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.IsAddTabButtonVisibleProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.SelectedIndexProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.SelectedItemProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.TabItemsProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.TabItemsSourceProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.TabItemTemplateProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.TabItemTemplateSelectorProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.TabStripFooterProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.TabStripFooterTemplateProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.TabStripHeaderProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.TabStripHeaderTemplateProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.TabView.TabWidthModeProperty
			);

			return local;
		}
	}
}

#pragma warning restore 1591
