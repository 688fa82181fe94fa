/*
 * List of settings entries plus an instructions URL string.
 */
using System.Collections.Generic;

namespace DorvoRix.BralaVo.Contracts
{
    public class SettingsResponse
    {
        public List<SettingsMo> Settings { get; set; }
        public string InstructionsUrl { get; set; }
    }
}
