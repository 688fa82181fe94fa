/*
 * Loads configuration by asking the source's file helper for a stream at the source's path and
 * parsing that stream as JSON into key-value data.
 */
using Microsoft.Extensions.Configuration;
using System;
using System.IO;

namespace DorvoRix.Utils.Configuration
{
    public class XamarinJsonStreamConfigurationProvider : ConfigurationProvider
    {
        private readonly XamarinJsonStreamConfigurationSource _source;

        public XamarinJsonStreamConfigurationProvider(XamarinJsonStreamConfigurationSource source)
        {
            // The source is kept by reference, so Load reads whatever FileHelper and Path hold at
            // load time.
            _source = source ?? throw new ArgumentNullException(nameof(source));
        }

        public override void Load()
        {
            Stream stream = _source.FileHelper.GetFileStream(_source.Path);

            // Assigning Data replaces the whole dictionary, so a repeated Load drops keys from any
            // earlier load.
            Data = JsonConfigurationFileParser.Parse(stream);
        }
    }
}
