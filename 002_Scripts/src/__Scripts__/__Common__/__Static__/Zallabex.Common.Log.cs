/*
 * Static logging front end that sends every call through one private implementation to a default
 * logger writing to the Unity console. The two Debug overloads carry Conditional("DEBUG"), so
 * calls to them, arguments included, are removed when compiling without that symbol, while Warning
 * calls stay. Each message may carry a Unity object as context.
 */
using System.Diagnostics;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.Common
{
    public static class Log
    {
        /// <summary>
        /// Private contract shared by the forwarding implementation and the console logger, so only
        /// the static methods are public.
        /// </summary>
        private interface ILogger
        {
            void Debug([NotNull] string message);

            void Debug([NotNull] string message, [NotNull] Object context);

            void Warning([NotNull] string message);

            void Warning([NotNull] string message, [NotNull] Object context);
        }

        /// <summary>
        /// Example: Log.Debug(BuildReport()) compiled without DEBUG does not evaluate BuildReport
        /// either.
        /// </summary>
        [ConditionalAttribute("DEBUG")]
        public static void Debug([NotNull] string message)
        {
            Implementation.Instance.Debug(message);
        }

        [ConditionalAttribute("DEBUG")]
        public static void Debug([NotNull] string message, [NotNull] Object context)
        {
            Implementation.Instance.Debug(message, context);
        }

        public static void Warning([NotNull] string message)
        {
            Implementation.Instance.Warning(message);
        }

        public static void Warning([NotNull] string message, [NotNull] Object context)
        {
            Implementation.Instance.Warning(message, context);
        }

        private sealed class Implementation : ILogger
        {
            /// <summary>
            /// Created once when the class is first used and shared by all calls.
            /// </summary>
            internal static ILogger Instance { get; } = new Implementation();

            /// <summary>
            /// The backend is fixed here; the explicit interface methods only forward to it.
            /// </summary>
            private readonly ILogger _logger = DefaultLogger.DefaultInstance;

            //------------------------------------------------------------------------

            private Implementation()
            {
            }

            //========================================================================

            void ILogger.Debug(string message)
            {
                _logger.Debug(message);
            }

            void ILogger.Debug(string message, Object context)
            {
                _logger.Debug(message, context);
            }

            void ILogger.Warning(string message)
            {
                _logger.Warning(message);
            }

            void ILogger.Warning(string message, Object context)
            {
                _logger.Warning(message, context);
            }

            //========================================================================

            private sealed class DefaultLogger : ILogger
            {
                internal static ILogger DefaultInstance { get; } = new DefaultLogger();

                //------------------------------------------------------------------------

                private DefaultLogger()
                {
                }

                //========================================================================

                void ILogger.Debug(string message)
                {
                    // Debug messages become plain console entries; warnings use the warning level.
                    UnityEngine.Debug.Log(message);
                }

                void ILogger.Debug(string message, Object context)
                {
                    // The context object lets the console highlight the related object when the
                    // entry is selected.
                    UnityEngine.Debug.Log(message, context);
                }

                void ILogger.Warning(string message)
                {
                    UnityEngine.Debug.LogWarning(message);
                }

                void ILogger.Warning(string message, Object context)
                {
                    UnityEngine.Debug.LogWarning(message, context);
                }
            }
        }
    }
}
