using Uno.UI.DataBinding;
using Microsoft.UI.Xaml;

#pragma warning disable 1591


namespace BindableTypes.Controls {
	/// <summary>
	/// Implementation of the BindableType for SwipeControl.
	/// </summary>
	internal static class SwipeControlBindableType
	{
		/// <summary>
		/// Creates a new instance of the SwipeControl bindable type.
		/// </summary>
		internal static IBindableType Build()
		{
			return Build(null);
		}

		/// <summary>
		/// Initializes an existing or new instance of the SwipeControl bindable type.
		/// </summary>
		internal static IBindableType Build(BindableType baseType)
		{
			var local = baseType ?? new BindableType(148, typeof(Microsoft.UI.Xaml.Controls.SwipeControl));
			// ContentControl members are added first; SwipeControl then adds its four item
			// collections.
			global::BindableTypes.Core.ContentControlBindableType.Build(local);
			
			// Only a descriptor created here gets the SwipeControl activator; a derived type's
			// builder supplies its own.
			if (baseType == null)
			{
				local.AddActivator(
					static () => new Microsoft.UI.Xaml.Controls.SwipeControl()
				);
			}

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.SwipeControl.BottomItemsProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.SwipeControl.LeftItemsProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.SwipeControl.RightItemsProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.SwipeControl.TopItemsProperty
			);

			return local;
		}
	}
}

#pragma warning restore 1591
