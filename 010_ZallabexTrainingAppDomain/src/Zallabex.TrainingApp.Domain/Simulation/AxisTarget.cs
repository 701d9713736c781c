namespace Zallabex.TrainingApp.Domain.Simulation
{
    /// <summary>
    /// A relative axis position (0 to 1) that counts as reached within a margin either side.
    /// </summary>
    public sealed class AxisTarget
    {
        public AxisTarget(float position, float margin)
        {
            Position = position;
            Margin = margin;
        }

        public float Margin { get; }

        public float Position { get; }

        /// <summary>
        /// Gets the same target on the axis run the other way round.
        /// </summary>
        public AxisTarget Inverted() => new AxisTarget(1f - Position, Margin);
    }
}
