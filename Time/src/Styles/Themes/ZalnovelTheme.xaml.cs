/*
 * Provides a compiled XAML resource dictionary for a theme, along with a list of the asset files
 * it names, each keyed by relative path and paired with the byte-array type.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Time.Styles.Themes
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class ZalnovelTheme : ResourceDictionary
    {
        /// <summary>
        /// Loads the markup-defined resources into this dictionary.
        /// </summary>
        public ZalnovelTheme () => InitializeComponent();

        public Dictionary<string, Type> GetResources()
        {
            // Every path maps to typeof(byte[]), so fonts, the background image and sounds are all
            // described as raw binary; a repeated key here would throw when the initializer adds
            // it.
            Dictionary<string, Type> resources = new()
            {
                { "Roboto/Roboto-Italic.ttf", typeof(byte[]) },
                { "Roboto/Roboto-Black.ttf", typeof(byte[]) },
                { "Roboto/Roboto-Bold.ttf", typeof(byte[]) },
                { "Roboto/Roboto-Medium.ttf", typeof(byte[]) },
                { "Roboto/Roboto-Regular.ttf", typeof(byte[]) },

                { "Images/BackgroundHome.jpg", typeof(byte[]) },

                { "Sounds/end_sound.mp3", typeof(byte[]) },
                { "Sounds/error.mp3", typeof(byte[]) },
                { "Sounds/lancement.mp3", typeof(byte[]) },
                { "Sounds/Lecture.mp3", typeof(byte[]) },
                { "Sounds/succes_sound.mp3", typeof(byte[]) }
            };
            // Each call builds a new dictionary, so changes a caller makes never affect later
            // calls.
            return resources;
        }
    }
}
