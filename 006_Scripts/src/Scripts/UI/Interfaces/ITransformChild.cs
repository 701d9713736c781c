/*
 * Lets an object attach itself to a given parent transform.
 */
using UnityEngine;

namespace Zallabex.TrainingApp.UI
{
    public interface ITransformChild
    {
        #region Public Methods

        void AttachTo(Transform parent);

        #endregion
    }
}
