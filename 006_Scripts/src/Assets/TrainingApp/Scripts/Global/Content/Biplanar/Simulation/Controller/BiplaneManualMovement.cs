namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    /// <summary>Movement a control of the biplane controller is mapped to.</summary>
    internal enum BiplaneManualMovement
    {
        None,
        ArcBRoll,
        ArcBTranslate,
        ArcBYaw,
        ArcBSensorTranslate,
        ArcATranslateX,
        ArcATranslateZ,
        ArcARollZ,
        ArcARollX,
        ArcASensorTranslate,
        SyncedRotation,
        SyncedTranslateX,
        TableHeight,
        TableTranslateX,
        TableTranslateZ
    }
}
