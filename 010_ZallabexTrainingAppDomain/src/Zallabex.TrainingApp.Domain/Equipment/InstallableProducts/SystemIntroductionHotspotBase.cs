using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Equipment
{
    /// <summary>
    /// A hotspot on a <see cref="SystemIntroductionScreen"/>, at a position relative to the screen's image.
    /// </summary>
    public abstract class SystemIntroductionHotspotBase
    {
        protected SystemIntroductionHotspotBase(Vector2 position)
        {
            Position = position;
        }

        public Vector2 Position { get; }
    }
}
