namespace DorvoRix.BralaVo
{
    /// <summary>
    /// The service that always talks to the back end, registered under this name when the app runs
    /// with an offline layer in front of it (AddBralaVo with usingOffline).
    /// </summary>
    public interface IOnlineBralaVoService : IBralaVoService
    {
    }
}
