// Stand-in for Zenject's ModestTree assertions (Zenject): Assert.IsNotNull throws when the value is null, Assert.That when
// the condition is false.
using System;

namespace ModestTree
{
    public static class Assert
    {
        public static void IsNotNull(object val)
        {
            if (val == null) throw new InvalidOperationException("Assert hit! Found null pointer when value was expected");
        }

        public static void That(bool condition, string message)
        {
            if (!condition) throw new InvalidOperationException("Assert hit! " + message);
        }
    }
}
