namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    /// <summary>Movement a control of the floor controller is mapped to.</summary>
    internal enum FloorManualMovement
    {
        None,
        ArmTranslateX,
        ArmTranslateZ,
        ArmRollZ,
        ArmRollX,
        ArmSensorTranslate,
        TableHeight,
        TableTranslateX,
        TableTranslateZ
    }
}
