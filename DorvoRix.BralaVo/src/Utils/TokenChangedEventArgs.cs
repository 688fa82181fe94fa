/*
 * Carries the raw token string passed to TokenChanged, or null when the token is cleared.
 */
using System;

namespace DorvoRix.BralaVo.Utils
{
    public class TokenChangedEventArgs : EventArgs
    {
        public string Token { get; set; }
    }
}
