using System;
using System.Linq;
using UnityEngine;
using UnityEngine.XR.ARFoundation;

namespace Zallabex.TrainingApp.Simulation.AR
{
    /// <summary>
    /// Places the object it is given on the first plane the AR session detects, and shows it there.
    /// </summary>
    public sealed class BasicObjectPlacer : MonoBehaviour
    {
        [SerializeField]
        private ARPlaneManager _planeManager;

        private GameObject _objectToPlace;

        public event Action OnObjectPlaced;

        public void SetObjectToPlace(GameObject objectToPlace)
        {
            _objectToPlace = objectToPlace;
        }

        private void Update()
        {
            var plane = _objectToPlace == null ? null : _planeManager.trackables.FirstOrDefault();
            if (plane == null)
            {
                return;
            }

            _objectToPlace.transform.SetPositionAndRotation(plane.transform.position, plane.transform.rotation);
            _objectToPlace.SetActive(true);
            _objectToPlace = null;
            OnObjectPlaced?.Invoke();
        }
    }
}
