/*
 * Declares the marker attribute that the Xamarin linker looks up by name to keep marked types and
 * members from being stripped.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;

namespace Time.Droid.RefitInternalGenerated
{
    [ExcludeFromCodeCoverage]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Parameter | AttributeTargets.Delegate)]
    sealed class PreserveAttribute : System.Attribute 
    {
        /// <summary>
        /// When set on a type, all of its members are kept as well.
        /// </summary>
        public bool AllMembers;

        public bool Conditional;
    }
}
