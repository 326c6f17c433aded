namespace FenvoBex.TruNav.Server
{
    /// <summary>
    /// Held by CoordinatorServer; scheduled tasks themselves are run by the client.
    /// </summary>
    public class ScheduledTaskProcessor
    {
    }
}
