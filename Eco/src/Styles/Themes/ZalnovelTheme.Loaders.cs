namespace Eco.Styles.Themes
{
    public partial class ZalnovelTheme : Xamarin.Forms.ResourceDictionary
    {
        /// <summary>
        /// Loader of "ContentPageTemplate": the bordered page of LoadPageBorderTemplate.
        /// </summary>
        private sealed class bp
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
        private sealed class bq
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
        private sealed class bs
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
        private sealed class bt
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
        private sealed class bu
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
