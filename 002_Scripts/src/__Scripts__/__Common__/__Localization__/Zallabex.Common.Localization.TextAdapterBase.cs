/*
 * Base for components that display a possibly null text.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.Common.Localization
{
    internal abstract class TextAdapterBase : MonoBehaviour
    {
        internal abstract void SetText([CanBeNull] string text);
    }
}
