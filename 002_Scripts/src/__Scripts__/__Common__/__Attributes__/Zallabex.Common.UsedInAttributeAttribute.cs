/*
 * Marker attribute for methods; it carries no data and has no behaviour.
 */
using System;

namespace Zallabex.Common
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class UsedInAttributeAttribute : Attribute
    {
        public UsedInAttributeAttribute()
        {
        }
    }
}
