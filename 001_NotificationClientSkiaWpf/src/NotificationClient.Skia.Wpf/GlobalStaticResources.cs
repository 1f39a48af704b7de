/*
 * Sets up the shared XAML resources of five referenced UI libraries at most once. The static
 * constructor builds a parse context that names this assembly, then calls Initialize. Initialize
 * makes three passes over the libraries: first every library's Initialize, then every
 * RegisterDefaultStyles, then every RegisterResourceDictionariesBySource. Each public entry point
 * has its own static flag, so calls after the first do nothing.
 */
namespace NotificationClient.Skia.Wpf
{
	public sealed partial class GlobalStaticResources
	{
		public static void Initialize()
		{
			if (_initialized)
			{
				return;
			}

			// The flag is set before the library calls. A re-entrant call to Initialize during
			// them returns at once, and if one of them throws, later calls still skip the
			// remaining work.
			_initialized = true;
			global::CommunityToolkit.WinUI.UI.Controls.DG.GlobalStaticResources.Initialize();
			global::SkiaSharp.Views.Windows.GlobalStaticResources.Initialize();
			global::Uno.UI.GlobalStaticResources.Initialize();
			global::Uno.UI.Lottie.GlobalStaticResources.Initialize();
			global::Uno.UI.Toolkit.GlobalStaticResources.Initialize();
			// Style registration starts only after all five Initialize calls have run, and
			// dictionaries by source only after all styles.
			global::CommunityToolkit.WinUI.UI.Controls.DG.GlobalStaticResources.RegisterDefaultStyles();
			global::SkiaSharp.Views.Windows.GlobalStaticResources.RegisterDefaultStyles();
			global::Uno.UI.GlobalStaticResources.RegisterDefaultStyles();
			global::Uno.UI.Lottie.GlobalStaticResources.RegisterDefaultStyles();
			global::Uno.UI.Toolkit.GlobalStaticResources.RegisterDefaultStyles();
			global::CommunityToolkit.WinUI.UI.Controls.DG.GlobalStaticResources.RegisterResourceDictionariesBySource();
			global::SkiaSharp.Views.Windows.GlobalStaticResources.RegisterResourceDictionariesBySource();
			global::Uno.UI.GlobalStaticResources.RegisterResourceDictionariesBySource();
			global::Uno.UI.Lottie.GlobalStaticResources.RegisterResourceDictionariesBySource();
			global::Uno.UI.Toolkit.GlobalStaticResources.RegisterResourceDictionariesBySource();
		}

		public static void RegisterDefaultStyles()
		{
			if (_defaultStylesRegistered)
			{
				return;
			}

			// Only the flag changes here, because this class registers no styles of its own.
			_defaultStylesRegistered = true;
		}

		public static void RegisterResourceDictionariesBySource()
		{
			if (_resourceDictionariesBySourceRegistered)
			{
				return;
			}

			_resourceDictionariesBySourceRegistered = true;
		}

		private static bool _initialized;
		private static bool _defaultStylesRegistered;
		private static bool _resourceDictionariesBySourceRegistered;
		static GlobalStaticResources()
		{
			_context = new global::Uno.UI.Xaml.XamlParseContext() {
				AssemblyName = global::System.Reflection.Assembly.GetExecutingAssembly().GetName().Name!
			};
			// _context is assigned first, so ParseContext is already set while Initialize runs.
			// The first use of any static member of this class triggers the library setup.
			Initialize();
		}

		private static readonly global::Uno.UI.Xaml.XamlParseContext _context;

		internal static global::Uno.UI.Xaml.XamlParseContext ParseContext => _context;

		[global::System.Obsolete("This method is provided for binary backward compatibility. It will always return null.")]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public static object FindResource(string name) => null;
	}
}
