/*
 * Styles an instruction list can use; numeric is the only one defined.
 */
namespace Zallabex.TrainingApp.Domain.Workflows
{
    public enum InstructionListType
    {
        Numeric
    }
}
