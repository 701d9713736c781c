namespace Zallabex.TrainingApp.Simulation
{
  /// <summary>
  /// <see cref="TransformLeaf"/> in order to add an object container under a parent game object.
  /// Usually the parent will have complicated mesh or transform based animation, which the container
  /// is expected to avoid.
  ///
  /// Typical setup:
  /// <list type="bullet">
  /// <item> Root
  ///   <list type="bullet">
  ///   <item> AnimatedArm: has regular TFS animations </item>
  ///   <item> TransformRoot: Tag = "arm01" </item>
  ///   </list>
  /// <item> Container
  ///   <list type="bullet">
  ///   <item> TransformLeaf: Tag = "arm01" </item>
  ///   <item> Model
  ///     <list type="bullet">
  ///     <item> SomeDevice: should be placed inside of TransformLeaf </item>
  ///     </list>
  ///   </item>
  ///   </list>
  /// </list>
  /// </summary>
  public sealed class TransformRoot : UnityEngine.MonoBehaviour
  {
    /// <summary>
    /// Marker only. Leaves find it by type and match it by tag, so one root per tag may exist when
    /// leaves wake.
    /// </summary>
    void Awake()
    {
    }
  }
}
