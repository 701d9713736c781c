/*
 * Lists the positions a biplane ceiling arm device can take, as a plain enumeration numbered from
 * zero.
 */
namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices
{
    public enum BiplaneCeilingArmDevicePosition
    {
        Home,
        RecenterPosition,
        MoveIn,
        MoveOut,
        PrepareSwitchCardAngio,
        SwitchCardAngio,
        Lao100degree,
        Rao100degree,
        FluroscopyGuidance,
        CeilingLao50Degree
    }
}
