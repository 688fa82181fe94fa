/*
 * Registers resource managers, looks up translations by key, and loads the locale.
 */
using System.Reflection;

namespace DorvoRix.Services.Resource
{
  public interface IResourceService
  {
    void RegisterResourceManager(string baseName, Assembly assembly);

    string GetTranslation(string key);

    void LoadLocale();
  }
}
