/*
 * Every frame, measures the distance from the first target to this object and spaces the other
 * targets evenly below the first target, keeping its x and z; targets needs at least one entry.
 */
using UnityEngine;

namespace Zallabex.TrainingApp.Content.XP.Simulation
{
    public class MultitomRaxDeviceHeightControl : MonoBehaviour
    {
        [SerializeField] private GameObject[] targets;
        private float range;

        private void Update()
        {
            range = Vector3.Distance(targets[0].transform.position,transform.position);

            for (var target = 1; target < targets.Length; target++)
            {
                UpdateTransformOfTargets(targets[target], targets[0], target);
            }
        }

        private void UpdateTransformOfTargets(GameObject targetObject, GameObject referanceObject, float multiplier)
        {
            // The offset is index / count * range. With four targets and a range of 2, targets 1
            // to 3 sit 0.5, 1.0 and 1.5 below the first.
            targetObject.transform.position = new Vector3(referanceObject.transform.position.x,
                referanceObject.transform.position.y - multiplier / targets.Length * range,
                referanceObject.transform.position.z);
        }
    }
}
