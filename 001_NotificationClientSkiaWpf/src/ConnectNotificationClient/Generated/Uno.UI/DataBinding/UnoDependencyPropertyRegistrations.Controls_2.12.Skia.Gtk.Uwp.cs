using Uno.UI.DataBinding;
using Microsoft.UI.Xaml;

#pragma warning disable 1591


namespace BindableTypes.Controls {
	/// <summary>
	/// Implementation of the BindableType for StackLayout.
	/// </summary>
	internal static class StackLayoutBindableType {
		/// <summary>
		/// Creates a new instance of the StackLayout bindable type.
		/// </summary>
		internal static IBindableType Build()
		{
			return Build(null);
		}

		/// <summary>
		/// Initializes an existing or new instance of the StackLayout bindable type.
		/// </summary>
		internal static IBindableType Build(BindableType baseType)
		{
			var local = baseType ?? new BindableType(8, typeof(Microsoft.UI.Xaml.Controls.StackLayout));
			// VirtualizingLayout members are added first, on the same descriptor, before
			// StackLayout's three properties.
			global::BindableTypes.Elements.VirtualizingLayoutBindableType.Build(local);
			
			// A passed-in descriptor belongs to a derived type, so no StackLayout activator is
			// added to it.
			if (baseType == null)
			{
				local.AddActivator(
					static () => new Microsoft.UI.Xaml.Controls.StackLayout()
				);
			}

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.StackLayout.SpacingProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.StackLayout.DisableVirtualizationProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.StackLayout.OrientationProperty
			);

			return local;
		}
	}
}

#pragma warning restore 1591
