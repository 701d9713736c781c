/*
 * Packs a version into one int as major × 1,000,000 + minor × 1000 + build, and unpacks it again.
 * Each part keeps only its value modulo 1000.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data
{
    internal static class EncodedVersion
    {
        [NotNull]
        internal static Version Decode(int version)
        {
            // Example: 2015007 decodes to major 2, minor 15, build 7.
            var major = version / 1000000;
            var minor = version / 1000 % 1000;
            var build = version % 1000;
            return new Version(major, minor, build);
        }

        internal static int Encode([NotNull] Version version)
        {
            if (version == null)
            {
                throw new ArgumentNullException(nameof(version));
            }

            return version.Build % 1000 +
                   (version.Minor % 1000) * 1000 +
                   (version.Major % 1000) * 1000000;
        }
    }
}
