/*
 * Maps a Durations value to seconds: FAST is 0.15, MEDIUM is 0.275 and SLOW is 0.45.
 */
namespace ALRAREL
{
    public class Motion
    {
        public static float GetDurationInSecs(Durations duration)
        {
            // Stays 0 when the switch matches no case, for example for an undefined cast value.
            var durationInSecs = 0f;

            switch (duration)
            {
                case Durations.FAST:
                    durationInSecs = 0.15f;
                    break;
                case Durations.MEDIUM:
                    durationInSecs = 0.275f;
                    break;
                case Durations.SLOW:
                    durationInSecs = 0.45f;
                    break;
            }

            return durationInSecs;
        }
    }
}
