using System;

namespace Zallabex.TrainingApp
{
    /// <summary>Marks a class that code coverage leaves out, with the reason.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class ExcludeFromCoverageAttribute : Attribute
    {
        public ExcludeFromCoverageAttribute(string reason) => Reason = reason;

        public string Reason { get; }
    }
}
