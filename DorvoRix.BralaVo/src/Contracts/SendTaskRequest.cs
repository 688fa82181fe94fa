namespace DorvoRix.BralaVo.Contracts
{
    /// <summary>
    /// Body of PostSendTask; no caller sets any member of it.
    /// </summary>
    public class SendTaskRequest
    {
    }
}
