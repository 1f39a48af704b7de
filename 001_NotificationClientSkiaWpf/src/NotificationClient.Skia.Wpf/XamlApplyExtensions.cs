/*
 * Lets object-creation code configure an element inside a single expression. Each Apply overload
 * runs its handler on the element it was given and returns that same element, so property setup
 * can sit inside an initializer or an argument list. There is one overload and one matching
 * delegate type per element type: layout panels, text, buttons, data grid parts and the main view
 * model.
 */
namespace NotificationClient.Skia.Wpf
{
	/// <summary>
	/// Static and internal, so these overloads work as extension methods only inside this assembly.
	/// </summary>
	internal static class XamlApplyExtensions
	{
		/// <summary>
		/// Aggressive inlining lets the extra call layer cost little more than setting the
		/// properties directly. It is a hint to the JIT, not a guarantee.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static global::Microsoft.UI.Xaml.Controls.RowDefinition Apply(this global::Microsoft.UI.Xaml.Controls.RowDefinition element, RowDefinitionHandler handler)
		{
			// The handler must be non-null, since invoking a null delegate throws
			// NullReferenceException. Any exception from the handler propagates, and the element
			// is not returned.
			handler(element);
			// Returning the same reference is what allows chaining. For example, new
			// Grid().Apply(g => g.Name = "root") evaluates to that grid with Name already set to
			// "root".
			return element;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static global::Microsoft.UI.Xaml.Controls.HyperlinkButton Apply(this global::Microsoft.UI.Xaml.Controls.HyperlinkButton element, HyperlinkButtonHandler handler)
		{
			handler(element);
			return element;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static global::Microsoft.UI.Xaml.Controls.TextBlock Apply(this global::Microsoft.UI.Xaml.Controls.TextBlock element, TextBlockHandler handler)
		{
			handler(element);
			return element;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static global::Microsoft.UI.Xaml.Controls.StackPanel Apply(this global::Microsoft.UI.Xaml.Controls.StackPanel element, StackPanelHandler handler)
		{
			handler(element);
			return element;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static global::Microsoft.UI.Xaml.Controls.Grid Apply(this global::Microsoft.UI.Xaml.Controls.Grid element, GridHandler handler)
		{
			handler(element);
			return element;
		}

		/// <summary>
		/// The column types need their own overloads because they are not DataGrid instances, so a
		/// handler typed for the grid would not accept them.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static global::CommunityToolkit.WinUI.UI.Controls.DataGridTextColumn Apply(this global::CommunityToolkit.WinUI.UI.Controls.DataGridTextColumn element, DataGridTextColumnHandler handler)
		{
			handler(element);
			return element;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static global::CommunityToolkit.WinUI.UI.Controls.DataGridComboBoxColumn Apply(this global::CommunityToolkit.WinUI.UI.Controls.DataGridComboBoxColumn element, DataGridComboBoxColumnHandler handler)
		{
			handler(element);
			return element;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static global::CommunityToolkit.WinUI.UI.Controls.DataGrid Apply(this global::CommunityToolkit.WinUI.UI.Controls.DataGrid element, DataGridHandler handler)
		{
			handler(element);
			return element;
		}

		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static global::Microsoft.UI.Xaml.Controls.Button Apply(this global::Microsoft.UI.Xaml.Controls.Button element, ButtonHandler handler)
		{
			handler(element);
			return element;
		}

		/// <summary>
		/// The view model follows the same pattern, so it can be configured inline like the
		/// controls.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public static global::NotificationClient.UI.MainViewModel Apply(this global::NotificationClient.UI.MainViewModel element, MainViewModelHandler handler)
		{
			handler(element);
			return element;
		}

		/// <summary>
		/// Each delegate is typed to one concrete element, so the handler body sees that type's
		/// members without casting. The order of these declarations does not affect the overloads
		/// above.
		/// </summary>
		public delegate void RowDefinitionHandler(global::Microsoft.UI.Xaml.Controls.RowDefinition instance);
		public delegate void ButtonHandler(global::Microsoft.UI.Xaml.Controls.Button instance);
		public delegate void TextBlockHandler(global::Microsoft.UI.Xaml.Controls.TextBlock instance);
		public delegate void HyperlinkButtonHandler(global::Microsoft.UI.Xaml.Controls.HyperlinkButton instance);
		public delegate void DataGridHandler(global::CommunityToolkit.WinUI.UI.Controls.DataGrid instance);
		public delegate void DataGridComboBoxColumnHandler(global::CommunityToolkit.WinUI.UI.Controls.DataGridComboBoxColumn instance);
		public delegate void StackPanelHandler(global::Microsoft.UI.Xaml.Controls.StackPanel instance);
		public delegate void DataGridTextColumnHandler(global::CommunityToolkit.WinUI.UI.Controls.DataGridTextColumn instance);
		public delegate void MainViewModelHandler(global::NotificationClient.UI.MainViewModel instance);
		public delegate void GridHandler(global::Microsoft.UI.Xaml.Controls.Grid instance);
	}
}
