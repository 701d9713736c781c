namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    /// <summary>Movement a control of the ceiling controller is mapped to.</summary>
    internal enum CeilingManualMovement
    {
        None,
        ArmRollCranCaud,
        ArmRollLaoRao,
        ArmRollSwivel,
        ArmTranslateLongitudinal,
        TableHeight,
        TableTranslateX,
        TableTranslateZ
    }
}
