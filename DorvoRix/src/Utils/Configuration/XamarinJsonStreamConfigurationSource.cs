/*
 * Stores the file helper and path that the provider reads. Each Build call returns a new provider
 * over this same source instance and ignores the builder.
 */
using Microsoft.Extensions.Configuration;
using DorvoRix.Interfaces;

namespace DorvoRix.Utils.Configuration
{
    public class XamarinJsonStreamConfigurationSource : IConfigurationSource
    {
        public IFileHelper FileHelper { get; set; }
        public string Path { get; set; }

        public IConfigurationProvider Build(IConfigurationBuilder builder)
        {
            return new XamarinJsonStreamConfigurationProvider(this);
        }
    }
}
