using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;

namespace Time.Utils
{
    /// <summary>
    /// Provides an interface for fast mapping, where the mapping should be (almost) as fast as writing the mapping code by hand
    /// </summary>
    /// <typeparam name="TFrom"></typeparam>
    /// <typeparam name="TTo"></typeparam>
    public interface IMapper<in TFrom, TTo>
        where TFrom : class
        where TTo : class
    {
        /// <summary>
        /// Maps an object of type TFrom to TTo possibly update an existing instance to, but doesn't guarantee this, so "to" will be the mapped object.
        /// </summary>
        /// <param name="from">The object to map from</param>
        /// <param name="to">The object to map to</param>
        /// <returns>The mapped object (see "to" param)</returns>
        TTo Map(TFrom from, TTo to = null);
    }
}
