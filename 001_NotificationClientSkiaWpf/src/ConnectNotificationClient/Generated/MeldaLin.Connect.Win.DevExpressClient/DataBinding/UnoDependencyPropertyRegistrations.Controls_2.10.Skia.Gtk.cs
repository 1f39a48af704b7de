/*
 * Builds the binding metadata for Slider. The parameterless Build passes null, which makes the
 * other overload create a new BindableType and give it a Slider activator. A caller can instead
 * pass its own instance to have the Slider members added to it. RangeBase's builder adds its
 * members to the same instance first, and then the Slider dependency properties are added one by
 * one.
 */
using Uno.UI.DataBinding;

#pragma warning disable 1591


namespace BindableTypes.Controls
{
	/// <summary>
	/// Implementation of the BindableType for Slider.
	/// </summary>
	internal static class SliderBindableType
	{
		/// <summary>
		/// Creates a new instance of the Slider bindable type.
		/// </summary>
		internal static IBindableType Build()
		{
			return Build(null);
		}

		/// <summary>
		/// Initializes an existing or new instance of the Slider bindable type.
		/// </summary>
		internal static IBindableType Build(BindableType baseType)
		{
			// With a null argument the instance is created here. Otherwise the caller's instance
			// is filled in and returned unchanged in identity.
			var instance = baseType ?? new BindableType(156, typeof(Microsoft.UI.Xaml.Controls.Slider));
            RangeBaseBindableType.Build(instance);
			
			// The activator is attached only when this call created the instance, so an instance
			// supplied by a caller is never given a Slider factory.
			if (baseType == null)
			{
				instance.AddActivator(
					static () => new Microsoft.UI.Xaml.Controls.Slider()
				);
			}

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.Slider.IsTrackerEnabledProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.Slider.HeaderProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.Slider.HeaderTemplateProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.Slider.IntermediateValueProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.Slider.IsDirectionReversedProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.Slider.IsThumbToolTipEnabledProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.Slider.OrientationProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.Slider.SnapsToProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.Slider.StepFrequencyProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.Slider.ThumbToolTipValueConverterProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.Slider.TickFrequencyProperty
			);

			instance.AddProperty(
				Microsoft.UI.Xaml.Controls.Slider.TickPlacementProperty
			);

			return instance;
		}
	}
}

#pragma warning restore 1591
