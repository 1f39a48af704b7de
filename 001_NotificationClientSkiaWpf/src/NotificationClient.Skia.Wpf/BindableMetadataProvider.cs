namespace NotificationClient.Skia.Wpf
{
	/// <summary>
	/// Provides bindeability metadata for a target platform.
	/// </summary>
	public partial class BindableMetadataProvider : global::Uno.UI.DataBinding.IBindableMetadataProvider
	{
		public global::Uno.UI.DataBinding.IBindableType GetBindableTypeByType(global::System.Type type) {
			// The null-forgiving operator only silences the compiler warning, so a type without a
			// full name is passed on as null.
			return GetBindableTypeByFullName(type.FullName!);
		}

		/// <summary>
		/// Initializes all bindable types to ensure functionality that relies on their constructors being called.
		/// </summary>
		public void ForceInitialize()
		{
			// Each provider is called only for its side effects, and the bindable type it returns
			// is discarded.
			foreach (global::System.Collections.DictionaryEntry entry in _cache)
			{
				((BindableTypeProvider)entry.Value!)();
			}
		}
		private static global::System.Collections.Hashtable _cache = new global::System.Collections.Hashtable(597);
		private delegate global::Uno.UI.DataBinding.IBindableType BindableTypeProvider();
	}
}
