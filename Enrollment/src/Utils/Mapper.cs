/*
 * Converts objects between types through mappers registered in the dependency injection container.
 * MapThis captures a source object, and To or Into then resolves an IMapper for that source and
 * target type pair and hands the work to it. The lookup happens on every call.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Enrollment.Utils
{
    public class Mapper
    {
        private readonly IServiceProvider _serviceProvider;

        public Mapper(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public TypeMapper<T> MapThis<T>(T objectToMap) where T : class
        {
            return new TypeMapper<T>(_serviceProvider, objectToMap);
        }

        public class TypeMapper<TFrom> where TFrom : class
        {
            private readonly IServiceProvider _serviceProvider;
            private readonly TFrom _from;

            internal TypeMapper(IServiceProvider serviceProvider, TFrom from)
            {
                _serviceProvider = serviceProvider;
                _from = from;
            }

            public TTo To<TTo>() where TTo : class
            {
                return Into<TTo>();
            }

            /// <summary>
            /// To calls this with a null target. What the mapper does with a null or a supplied
            /// target is up to the registered IMapper.
            /// </summary>
            public TTo Into<TTo>(TTo to = null) where TTo : class
            {
                var mapper = _serviceProvider.GetService<IMapper<TFrom, TTo>>();

                // GetService returns null when no mapper is registered for this type pair, so the
                // failure names both types here.
                if (mapper == null)
                {
                    throw new InvalidOperationException($"Mapper not found from {typeof(TFrom).Name} to {typeof(TTo).Name}");
                }

                return mapper.Map(_from, to);
            }
        }
    }
}
