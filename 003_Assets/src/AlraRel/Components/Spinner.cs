/*
 * Declares an empty spinner component with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.Components
{
    public sealed class Spinner : MonoBehaviour
    {
    }
}
