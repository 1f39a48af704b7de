using Uno.UI.DataBinding;
using Microsoft.UI.Xaml;

#pragma warning disable 1591


namespace BindableTypes.Controls {
	/// <summary>
	/// Implementation of the BindableType for SemanticZoom.
	/// </summary>
	internal static class SemanticZoomBindableType
	{
		/// <summary>
		/// Creates a new instance of the SemanticZoom bindable type.
		/// </summary>
		internal static IBindableType Build()
		{
			return Build(null);
		}

		/// <summary>
		/// Initializes an existing or new instance of the SemanticZoom bindable type.
		/// </summary>
		internal static IBindableType Build(BindableType baseType)
		{
			// With a null baseType a new descriptor is made for SemanticZoom; otherwise the
			// caller's descriptor is extended.
			var local = baseType ?? new BindableType(144, typeof(Microsoft.UI.Xaml.Controls.SemanticZoom));
			global::BindableTypes.Core.ControlBindableType.Build(local);
			
			// A passed-in descriptor keeps whatever activator its own builder gives it;
			// SemanticZoom's is added only here.
			if (baseType == null)
			{
				local.AddActivator(
					static () => new Microsoft.UI.Xaml.Controls.SemanticZoom()
				);
			}

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.SemanticZoom.CanChangeViewsProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.SemanticZoom.IsZoomOutButtonEnabledProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.SemanticZoom.IsZoomedInViewActiveProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.SemanticZoom.ZoomedInViewProperty
			);

			local.AddProperty(
				Microsoft.UI.Xaml.Controls.SemanticZoom.ZoomedOutViewProperty
			);

			return local;
		}
	}
}

#pragma warning restore 1591
