using Uno.UI.DataBinding;
using Microsoft.UI.Xaml;

#pragma warning disable 1591


namespace BindableTypes.Controls {
	/// <summary>
	/// Implementation of the BindableType for SwapChainPanel.
	/// </summary>
	internal static class SwapChainPanelBindableType
	{
		/// <summary>
		/// Creates a new instance of the SwapChainPanel bindable type.
		/// </summary>
		internal static IBindableType Build()
		{
			return Build(null);
		}

		/// <summary>
		/// Initializes an existing or new instance of the SwapChainPanel bindable type.
		/// </summary>
		internal static IBindableType Build(BindableType baseType)
		{
			var local = baseType ?? new BindableType(124, typeof(Microsoft.UI.Xaml.Controls.SwapChainPanel));
			// Grid's members are added first, on the same descriptor, before the two composition
			// scale properties.
			global::BindableTypes.Core.GridBindableType.Build(local);
			
			// A passed-in descriptor belongs to a derived type, so no SwapChainPanel activator is
			// added to it.
			if (baseType == null)
			{
				local.AddActivator(
					static () => new Microsoft.UI.Xaml.Controls.SwapChainPanel()
				);
			}

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.SwapChainPanel.CompositionScaleXProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.SwapChainPanel.CompositionScaleYProperty
			);

			return local;
		}
	}
}

#pragma warning restore 1591
