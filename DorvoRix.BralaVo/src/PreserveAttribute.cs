/*
 * Declares an internal, sealed attribute, excluded from code coverage, that may mark constructors,
 * events, methods, interfaces, delegates, enums, fields, properties, classes and structs. It has
 * two public boolean fields, AllMembers and Conditional, set through named arguments.
 */
using System;
using System.Runtime.CompilerServices;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;


using Newtonsoft.Json;
using Refit;

namespace DorvoRix.BralaVo.
RefitInternalGenerated
{
    using global::System;

    [ExcludeFromCodeCoverage]
    [AttributeUsage (
        AttributeTargets.Constructor |
        AttributeTargets.Event |
        AttributeTargets.Method |
        AttributeTargets.Interface |
        AttributeTargets.Delegate |
        AttributeTargets.Enum |
        AttributeTargets.Field |
        AttributeTargets.Property |
        AttributeTargets.Class |
        AttributeTargets.Struct)]
    sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }
    
}
