using Uno.UI.DataBinding;
using Microsoft.UI.Xaml;

#pragma warning disable 1591


namespace BindableTypes.Controls {
	/// <summary>
	/// Implementation of the BindableType for SwapChainBackgroundPanel.
	/// </summary>
	internal static class SwapChainBackgroundPanelBindableType
	{
		/// <summary>
		/// Creates a new instance of the SwapChainBackgroundPanel bindable type.
		/// </summary>
		internal static IBindableType Build()
		{
			return Build(null);
		}

		/// <summary>
		/// Initializes an existing or new instance of the SwapChainBackgroundPanel bindable type.
		/// </summary>
		internal static IBindableType Build(BindableType baseType)
		{
			var local = baseType ?? new BindableType(122, typeof(Microsoft.UI.Xaml.Controls.SwapChainBackgroundPanel));
			// Grid's members are the only properties; SwapChainBackgroundPanel declares none of
			// its own.
			global::BindableTypes.Core.GridBindableType.Build(local);
			
			// The activator is added only when this builder created the descriptor.
			if (baseType == null)
			{
				local.AddActivator(
					static () => new Microsoft.UI.Xaml.Controls.SwapChainBackgroundPanel()
				);
			}
			return local;
		}
	}
}

#pragma warning restore 1591
