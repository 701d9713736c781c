/*
 * Names the target positions for the pheno arm. Values count up from 0, so LAO90Degrees, the last
 * member, has the value 10.
 */
namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices
{
    public enum IconoPhenoArmDevicePosition
    {
        Home,
        RecenterRotation,
        RecenterPosition,
        LeftSide,
        HeadSide,
        PatientTransfer,
        MoveOut,
        ReturnToHome,
        Rao100ToLao100,
        Lao100ToRao100,
        LAO90Degrees,
    }
}
