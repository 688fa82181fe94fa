/*
 * Handles a LinkFailureReason, given an action that overrides a soft limit, and returns a bool
 * asynchronously.
 */
using DorvoRix.BralaVo.Contracts;
using System;
using System.Threading.Tasks;

namespace Enrollment.Services.Limit
{
    public interface ILimitService
    {
        Task<bool> HandleResponseReason(LinkFailureReason reason, Action overrideSoftLimitAction);
    }
}
