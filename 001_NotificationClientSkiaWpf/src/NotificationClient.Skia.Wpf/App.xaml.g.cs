#pragma warning disable 1591

namespace NotificationClient.Skia.Wpf
{
	public partial class App : global::Microsoft.UI.Xaml.Application
	{
		[global::System.CodeDom.Compiler.GeneratedCode("Microsoft.UI.Xaml.Markup.Compiler","1.0.0.0")]
		[global::System.Diagnostics.DebuggerNonUserCode]
		partial void InitializeComponent();
	}
}
#pragma warning restore 1591
