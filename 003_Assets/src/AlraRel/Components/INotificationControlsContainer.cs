using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.ALRAREL.Components
{
    internal interface INotificationControlsContainer
    {
        /// <summary>
        /// Adds the close button's transform to this container's controls.
        /// </summary>
        void AttachCloseButton([NotNull] Transform closeButtonTransform);
        /// <summary>
        /// Adds the icon's transform to this container's controls.
        /// </summary>
        void AttachIcon([NotNull] Transform iconTransform);
        /// <summary> Removes all controls (e.g. when the notification has ended). </summary>
        void RemoveControls();
    }
}
