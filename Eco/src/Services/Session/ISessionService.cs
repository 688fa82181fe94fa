namespace Eco.Services.Session
{
    /// <summary>
    /// The signed-in driver, as the day's scores name them.
    /// </summary>
    public interface ISessionService
    {
        string FirstName { get; set; }

        string LastName { get; set; }

        long? PersonId { get; set; }

        string GetName();
    }
}
