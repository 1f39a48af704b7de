#pragma warning disable 1591, CS0105

using Uno;
using Uno.UI;
using Uno.UI.Xaml;
using Uno.Extensions;
using Uno.UI.Hosting;
using Microsoft.UI.Xaml;

namespace NotificationClient.Skia.Wpf
{
	public sealed partial class GlobalStaticResources
	{
		internal static void RegisterMapping()
		{
		}
	}
}
#pragma warning restore 1591, CS0105
