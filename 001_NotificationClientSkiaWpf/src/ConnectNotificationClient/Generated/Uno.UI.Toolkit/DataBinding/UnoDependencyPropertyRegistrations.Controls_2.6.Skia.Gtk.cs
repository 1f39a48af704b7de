/*
 * Builds SplitView's binding metadata. The parameterless Build passes null so that a new
 * BindableType is created and given a SplitView activator. A supplied instance is extended without
 * an activator. Control's builder adds the inherited members first, and then the SplitView
 * dependency properties are registered by their fields.
 */
using Uno.UI.DataBinding;
using Microsoft.UI.Xaml;

#pragma warning disable 1591


namespace BindableTypes.Controls {
	/// <summary>
	/// Implementation of the BindableType for SplitView.
	/// </summary>
	internal static class SplitViewBindableType {
		/// <summary>
		/// Creates a new instance of the SplitView bindable type.
		/// </summary>
		internal static IBindableType Build() {
			return Build(null);
		}

		/// <summary>
		/// Initializes an existing or new instance of the SplitView bindable type.
		/// </summary>
		internal static IBindableType Build(BindableType baseType) {
			// When baseType is not null, that object is used and returned, so a caller building a
			// derived type gets the SplitView members on its own instance.
			var instance = baseType ?? new BindableType(149, typeof(Microsoft.UI.Xaml.Controls.SplitView));
			global::BindableTypes.Core.ControlBindableType.Build(instance);
			
			// The factory is attached only to an instance this call created.
			if (baseType == null) {
				instance.AddActivator(
					static () => new Microsoft.UI.Xaml.Controls.SplitView()
				);
			}

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SplitView.LightDismissOverlayModeProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SplitView.CompactPaneLengthProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SplitView.ContentProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SplitView.PaneProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SplitView.DisplayModeProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SplitView.IsPaneOpenProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SplitView.OpenPaneLengthProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SplitView.PaneBackgroundProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SplitView.PanePlacementProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SplitView.TemplateSettingsProperty
			);

			return instance;
		}
	}
}

#pragma warning restore 1591
