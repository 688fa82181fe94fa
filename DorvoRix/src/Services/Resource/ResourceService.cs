using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using DorvoRix.Resources;

namespace DorvoRix.Services.Resource
{
    /// <summary>
    /// Looks texts up by key in the resource managers the app registers, newest first, and then in
    /// the framework's AppLang, so an app can override a framework text. Texts come in the locale
    /// read by the last LoadLocale (the constructor reads it once).
    /// </summary>
    public class ResourceService : IResourceService
    {
        private readonly List<ResourceManager> resourceManagers = new List<ResourceManager>();
        private readonly object managersLock = new object();
        private CultureInfo culture;

        public ResourceService()
        {
            resourceManagers.Add(AppLang.ResourceManager);
            LoadLocale();
        }

        public void RegisterResourceManager(string baseName, Assembly assembly)
        {
            lock (managersLock)
            {
                foreach (ResourceManager registered in resourceManagers)
                {
                    if (registered.BaseName == baseName)
                    {
                        return;
                    }
                }

                resourceManagers.Insert(0, new ResourceManager(baseName, assembly));
            }
        }

        /// <summary>
        /// Null when no registered resource holds the key.
        /// </summary>
        public string GetTranslation(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return null;
            }

            List<ResourceManager> managers;
            lock (managersLock)
            {
                managers = new List<ResourceManager>(resourceManagers);
            }

            foreach (ResourceManager resourceManager in managers)
            {
                string text;
                try
                {
                    text = resourceManager.GetString(key, culture);
                }
                catch (MissingManifestResourceException)
                {
                    text = null;
                }

                if (text != null)
                {
                    return text;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the device's current language and makes it the culture of the texts, of AppLang and
        /// of threads started from now on (the app calls this again when it resumes, as the user may
        /// have changed the language meanwhile).
        /// </summary>
        public void LoadLocale()
        {
            culture = CultureInfo.CurrentUICulture;

            AppLang.Culture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }
    }
}
