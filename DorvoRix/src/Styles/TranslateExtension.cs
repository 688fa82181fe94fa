using System;
using DorvoRix.Services.Resource;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DorvoRix.Styles
{
    /// <summary>
    /// XAML markup for a translated text: {Translate key} or {Translate Text=key}. The text comes
    /// from the registered IResourceService (the app's strings first, then AppLang); a key that is
    /// found nowhere is shown as it is. Code calls ProvideValue(null), so the service provider is not
    /// used.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        /// <summary>
        /// Optional format the translated text is put into, e.g. '{0}:'.
        /// </summary>
        public string StringFormat { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (string.IsNullOrEmpty(Text))
            {
                return string.Empty;
            }

            IResourceService resourceService = IoCContainer.Container.GetRequiredService<IResourceService>();
            string text = resourceService.GetTranslation(Text) ?? Text;
            return string.IsNullOrEmpty(StringFormat) ? text : string.Format(StringFormat, text);
        }
    }
}
