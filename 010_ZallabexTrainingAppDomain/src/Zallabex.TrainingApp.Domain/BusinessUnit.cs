/*
 * Lists the business units a content entity can be assigned to, as Training does through its
 * ContentBusinessCategory.
 */
namespace Zallabex.TrainingApp
{
    /// <summary>
    /// Provides a list of supported business units.
    /// </summary>
    public enum BusinessUnit
    {
        /// <summary>
        /// Default is zero, so an unset BusinessUnit reads as Default.
        /// </summary>
        Default = 0, 
        AT_Angiography = 1,
        AT_Surgery = 2,
        CT_Computed_Tomography = 3,
        MI_Molecular_Imaging = 4,
        MR_Magnet_Resonance = 5,
        XP_Fluoroscopy = 6,
        XP_Twin_Robotic_X_Ray = 7,
        XP_Radiography = 8,
        XP_Mammography = 9,
        XP_Urology = 10, 
        US_Ultrasound = 11,
        LD_Atellica_Solution = 12
    }
}
