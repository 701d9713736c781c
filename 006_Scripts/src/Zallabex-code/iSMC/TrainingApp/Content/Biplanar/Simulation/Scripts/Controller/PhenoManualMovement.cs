namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    /// <summary>Movement a control of the pheno controller is mapped to.</summary>
    internal enum PhenoManualMovement
    {
        None,
        ArmTranslateX,
        ArmTranslateZ,
        ArmTranslateY,
        ArmRollZ,
        ArmRollX,
        Swivel,
        ArmSensorTranslate,
        TableHeight,
        TableTranslateX,
        TableTranslateZ
    }
}
