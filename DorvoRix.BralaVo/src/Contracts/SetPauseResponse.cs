/*
 * Wraps the PauseResult returned after setting pause time.
 */
namespace DorvoRix.BralaVo.Contracts
{
    public class SetPauseResponse
    {
        public PauseResult Result { get; set; }
    }
}
