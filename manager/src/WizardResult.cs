/*
 * Outcome a wizard page hands back when it returns.
 */
namespace manager
{
    public enum WizardResult
    {
        FINISHED,
        CANCELED
    }
}
