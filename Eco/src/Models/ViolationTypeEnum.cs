namespace Eco.Models
{
    /// <summary>
    /// Kind of a violation segment. The names are compared as text by the violation list's
    /// triggers (Accelerate, Braking, Speed, Turning).
    /// </summary>
    public enum ViolationTypeEnum
    {
        None,
        Speed,
        Braking,
        Accelerate,
        Turning
    }
}
