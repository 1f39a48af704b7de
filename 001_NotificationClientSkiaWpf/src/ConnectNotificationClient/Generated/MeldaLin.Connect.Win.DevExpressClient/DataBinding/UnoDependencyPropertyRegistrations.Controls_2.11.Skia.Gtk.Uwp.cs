using Uno.UI.DataBinding;
using Microsoft.UI.Xaml;

#pragma warning disable 1591


namespace BindableTypes.Controls {
	/// <summary>
	/// Implementation of the BindableType for SymbolIcon.
	/// </summary>
	internal static class SymbolIconBindableType
	{
		/// <summary>
		/// Creates a new instance of the SymbolIcon bindable type.
		/// </summary>
		internal static IBindableType Build()
		{
			return Build(null);
		}

		/// <summary>
		/// Initializes an existing or new instance of the SymbolIcon bindable type.
		/// </summary>
		internal static IBindableType Build(BindableType baseType)
		{
			var local = baseType ?? new BindableType(111, typeof(Microsoft.UI.Xaml.Controls.SymbolIcon));
			// IconElement members are registered on the same descriptor before SymbolIcon's Symbol
			// property.
			global::BindableTypes.Elements.IconElementBindableType.Build(local);
			
			// A passed-in descriptor belongs to a derived type, so no SymbolIcon activator is
			// added to it.
			if (baseType == null)
			{
				local.AddActivator(
					static () => new Microsoft.UI.Xaml.Controls.SymbolIcon()
				);
			}

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.SymbolIcon.SymbolProperty
			);

			return local;
		}
	}
}

#pragma warning restore 1591
