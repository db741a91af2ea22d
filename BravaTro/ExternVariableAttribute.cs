/*
 * Marks fields and properties that ExpertIntrospector reports as external variables.
 */
using System;

namespace BravaTro
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ExternVariableAttribute : Attribute {}
}
