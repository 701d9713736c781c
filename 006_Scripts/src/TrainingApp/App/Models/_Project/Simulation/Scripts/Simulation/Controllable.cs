/*
 * Base for scene components driven by one scalar input factor.
 */
using UnityEngine;

namespace Zallabex.TrainingApp.Simulation
{
  public abstract class Controllable : MonoBehaviour
  {
    internal abstract void SetInput(float factor);
  }
}
