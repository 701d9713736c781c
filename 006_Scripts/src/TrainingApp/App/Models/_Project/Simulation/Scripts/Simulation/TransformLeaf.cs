/*
 * On Awake, reparents this object under the one TransformRoot sharing its tag; Single throws when
 * none or several match.
 */
using JetBrains.Annotations;
using System.Linq;
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation
{
  /// <summary>
  /// <see cref="TransformRoot"/>.
  /// </summary>
  public sealed class TransformLeaf : MonoBehaviour
  {
    void Awake()
    {
      var root = FindObjectsOfType<TransformRoot>()
          .Single(MatchingTag);

      transform.SetParent(root.transform);
    }

    bool MatchingTag([NotNull] TransformRoot root) => CompareTag(root.tag);
  }
}
