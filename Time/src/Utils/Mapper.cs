/*
 * Maps one object to another type through a fluent chain. MapThis captures the source object
 * together with the service provider. To or Into then picks the target type, resolves the matching
 * IMapper<TFrom, TTo> from dependency injection, and runs its Map method on the captured source.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Time.Utils
{
    public class Mapper
    {
        private readonly IServiceProvider _serviceProvider;

        public Mapper(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public TypeMapper<T> MapThis<T>(T objectToMap)
            where T : class
        {
            return new TypeMapper<T>(_serviceProvider, objectToMap);
        }

        /// <summary>
        /// The service lookup happens on each To or Into call, not when the mapper is created, so
        /// which IMapper is used depends on registrations at call time.
        /// </summary>
        public class TypeMapper<TFrom>
            where TFrom : class
        {
            private readonly IServiceProvider _serviceProvider;
            private readonly TFrom _from;

            internal TypeMapper(IServiceProvider serviceProvider, TFrom from)
            {
                _serviceProvider = serviceProvider;
                _from = from;
            }

            public TTo To<TTo>()
                where TTo : class
            {
                return Into<TTo>();
            }

            /// <summary>
            /// The optional target is handed to Map unchanged along with the source, and To always
            /// passes null here.
            /// </summary>
            public TTo Into<TTo>(TTo to = null)
                where TTo : class
            {
                var mapper = _serviceProvider.GetRequiredService<IMapper<TFrom, TTo>>();
                if (mapper == null)
                    throw new InvalidOperationException($"Mapper not found from {typeof(TFrom).Name} to {typeof(TTo).Name}");

                return mapper.Map(_from, to);
            }
        }
    }
}
