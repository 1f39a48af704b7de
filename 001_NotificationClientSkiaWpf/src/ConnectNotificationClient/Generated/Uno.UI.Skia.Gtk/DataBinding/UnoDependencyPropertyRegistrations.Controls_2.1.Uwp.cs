/*
 * Builds StackPanel's binding metadata. Panel's builder adds its members to the instance first,
 * and the activator is added only when the instance was created here. The StackPanel members are
 * registered in two forms. Plain CLR properties are given by name, declared type and a static
 * getter lambda. Dependency properties are given by their field. The same instance is returned in
 * both the new and the supplied case.
 */
using Uno.UI.DataBinding;
using Windows.UI.Core;
using Microsoft.UI.Xaml;

#pragma warning disable 1591

namespace BindableTypes.Controls {
	/// <summary>
	/// Implementation of the BindableType for StackPanel.
	/// </summary>
	internal static class StackPanelBindableType {
		/// <summary>
		/// Creates a new instance of the StackPanel bindable type.
		/// </summary>
		internal static IBindableType Build() {
			return Build(null);
		}

		/// <summary>
		/// Initializes an existing or new instance of the StackPanel bindable type.
		/// </summary>
		internal static IBindableType Build(BindableType baseType) {
			// A null baseType means a fresh BindableType. Otherwise the caller's instance is
			// extended.
			var instance = baseType ?? new BindableType(123, typeof(Microsoft.UI.Xaml.Controls.StackPanel));
			global::BindableTypes.Core.PanelBindableType.Build(instance);
			
			if (baseType == null) {
				instance.AddActivator(
					static () => new Microsoft.UI.Xaml.Controls.StackPanel()
				);
			}

			// This is a plain property, so it is registered by name with typeof(bool) and a static
			// getter. The getter casts target to StackPanel, which throws InvalidCastException for
			// any other object. It ignores the precedence argument. No setter is supplied here.
			instance.AddProperty(
				"AreHorizontalSnapPointsRegular",
				typeof(bool),
				static (object target, DependencyPropertyValuePrecedences? precedence) => ((Microsoft.UI.Xaml.Controls.StackPanel)target).AreHorizontalSnapPointsRegular
			);

			instance.AddProperty(
				"AreVerticalSnapPointsRegular",
				typeof(bool),
				static (object target, DependencyPropertyValuePrecedences? precedence) => ((Microsoft.UI.Xaml.Controls.StackPanel)target).AreVerticalSnapPointsRegular
			);

			// From here on, each member is registered only through its dependency-property field.
			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.StackPanel.BackgroundSizingProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.StackPanel.BorderBrushProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.StackPanel.BorderThicknessProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.StackPanel.PaddingProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.StackPanel.CornerRadiusProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.StackPanel.OrientationProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.StackPanel.SpacingProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.StackPanel.AreScrollSnapPointsRegularProperty
			);

			return instance;
		}
	}
}

#pragma warning restore 1591
