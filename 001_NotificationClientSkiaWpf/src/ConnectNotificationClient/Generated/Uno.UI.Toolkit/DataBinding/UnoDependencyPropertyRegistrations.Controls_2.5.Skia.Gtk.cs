using Uno.UI.DataBinding;
using Microsoft.UI.Xaml;

#pragma warning disable 1591


namespace BindableTypes.Controls {
	/// <summary>
	/// Implementation of the BindableType for SplitButton.
	/// </summary>
	internal static class SplitButtonBindableType {
		/// <summary>
		/// Creates a new instance of the SplitButton bindable type.
		/// </summary>
		internal static IBindableType Build() {
			return Build(null);
		}

		/// <summary>
		/// Initializes an existing or new instance of the SplitButton bindable type.
		/// </summary>
		internal static IBindableType Build(BindableType baseType) {
			var instance = baseType ?? new BindableType(147, typeof(Microsoft.UI.Xaml.Controls.SplitButton));
			// ContentControl members are added first; SplitButton then adds its command and flyout
			// properties.
			global::BindableTypes.Core.ContentControlBindableType.Build(instance);
			
			// Only a descriptor created here gets the SplitButton activator; a derived type
			// supplies its own.
			if (baseType == null) {
				instance.AddActivator(
					static () => new Microsoft.UI.Xaml.Controls.SplitButton()
				);
			}

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SplitButton.CommandProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SplitButton.CommandParameterProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.SplitButton.FlyoutProperty
			);

			return instance;
		}
	}
}

#pragma warning restore 1591
