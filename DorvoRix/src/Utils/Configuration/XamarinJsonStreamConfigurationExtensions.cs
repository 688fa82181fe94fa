/*
 * Registers a configuration source that reads JSON from a stream supplied by an IFileHelper
 * instead of from a physical file. The helper-and-path overload wraps the two values in a setup
 * delegate and forwards it to the delegate overload. That overload passes the delegate to the
 * builder's Add extension, which creates the source, runs the delegate on it and adds it.
 */
using Microsoft.Extensions.Configuration;
using DorvoRix.Interfaces;
using System;

namespace DorvoRix.Utils.Configuration
{
    public static class XamarinJsonStreamConfigurationExtensions
    {
        public static IConfigurationBuilder AddXamarinJsonStream(this IConfigurationBuilder builder, IFileHelper fileHelper, string path)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            // Neither fileHelper nor path is checked here, so a null one only shows up when the
            // provider loads.
            return builder.AddXamarinJsonStream(s =>
            {
                s.FileHelper = fileHelper;
                s.Path = path;
            });
        }

        public static IConfigurationBuilder AddXamarinJsonStream(this IConfigurationBuilder builder, Action<XamarinJsonStreamConfigurationSource> configurationSource)
        {
            if (builder == null)
            {
                throw new ArgumentNullException(nameof(builder));
            }

            return builder.Add(configurationSource);
        }
    }
}
