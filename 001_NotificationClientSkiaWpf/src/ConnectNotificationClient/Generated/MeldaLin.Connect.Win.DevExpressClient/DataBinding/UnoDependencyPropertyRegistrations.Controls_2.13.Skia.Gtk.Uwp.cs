using Uno.UI.DataBinding;
using Microsoft.UI.Xaml;

#pragma warning disable 1591


namespace BindableTypes.Controls {
	/// <summary>
	/// Implementation of the BindableType for SymbolIconSource.
	/// </summary>
	internal static class SymbolIconSourceBindableType
	{
		/// <summary>
		/// Creates a new instance of the SymbolIconSource bindable type.
		/// </summary>
		internal static IBindableType Build()
		{
			return Build(null);
		}

		/// <summary>
		/// Initializes an existing or new instance of the SymbolIconSource bindable type.
		/// </summary>
		internal static IBindableType Build(BindableType baseType)
		{
			var local = baseType ?? new BindableType(7, typeof(Microsoft.UI.Xaml.Controls.SymbolIconSource));
			// IconSource members are registered on the same descriptor before SymbolIconSource's
			// Symbol property.
			global::BindableTypes.Elements.IconSourceBindableType.Build(local);
			
			// Only a descriptor created here gets the SymbolIconSource activator; a passed-in one
			// belongs to a derived type.
			if (baseType == null)
			{
				local.AddActivator(
					static () => new Microsoft.UI.Xaml.Controls.SymbolIconSource()
				);
			}

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.SymbolIconSource.SymbolProperty
			);

			return local;
		}
	}
}

#pragma warning restore 1591
