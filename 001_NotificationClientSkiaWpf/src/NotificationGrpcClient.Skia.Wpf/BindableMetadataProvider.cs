/*
 * Extends the partial binding metadata provider with a private static helper that builds a new
 * object from its argument.
 */
using Windows.UI.Xaml.Data;
using Uno.UI.DataBinding;

namespace NotificationClient.Skia.Wpf
{
    public partial class BindableMetadataProvider : IBindableMetadataProvider
    {
        private static un CreateWrapper(un e)
        {
            // Only the argument is stored in the temporary object; its other field stays null.
            return new un(new 뜾 { 뜽뜌 = e, 뜽뜚 = null }.뜆);
        }
    }
}
