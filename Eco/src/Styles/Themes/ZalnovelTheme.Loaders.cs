namespace Eco.Styles.Themes
{
    public partial class ZalnovelTheme : Xamarin.Forms.ResourceDictionary
    {
        /// <summary>
        /// Loader of "ContentPageTemplate": the bordered page of LoadPageBorderTemplate.
        /// </summary>
        private sealed class ContentPageTemplateLoader
        {
            internal object[] parentValues;

            internal ZalnovelTheme root;

            internal object LoadDataTemplate()
            {
                return root.LoadPageBorderTemplate();
            }
        }

        /// <summary>
        /// Loader of "PopupPageTemplate": the border strips around the padded content grid.
        /// </summary>
        private sealed class PopupPageTemplateLoader
        {
            internal object[] parentValues;

            internal ZalnovelTheme root;

            internal object LoadDataTemplate()
            {
                return new BorderedPageTemplate { parentValues = parentValues }.LoadDataTemplate();
            }
        }

        /// <summary>
        /// Loader of "ContentPageTemplateWithOffset": borders, subtitle and the padded content.
        /// </summary>
        private sealed class ContentPageTemplateWithOffsetLoader
        {
            internal object[] parentValues;

            internal ZalnovelTheme root;

            internal object LoadDataTemplate()
            {
                return root.CreateBorderedPageContent();
            }
        }

        /// <summary>
        /// Loader of "ContentPageTemplateFull": the content on the secondary background inside the
        /// borders.
        /// </summary>
        private sealed class ContentPageTemplateFullLoader
        {
            internal object[] parentValues;

            internal ZalnovelTheme root;

            internal object LoadDataTemplate()
            {
                return new BorderedPageTemplate { parentValues = parentValues }.LoadDataTemplate();
            }
        }

        /// <summary>
        /// Loader of "ContentPageTemplatePopups": the content presenter at the bottom.
        /// </summary>
        private sealed class ContentPageTemplatePopupsLoader
        {
            internal object[] parentValues;

            internal ZalnovelTheme root;

            internal object LoadDataTemplate()
            {
                return new BottomPresenterTemplate { parentValues = parentValues, root = root }.LoadDataTemplate();
            }
        }
    }
}
