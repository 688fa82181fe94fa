namespace Eco.Services.Session
{
    public class SessionService : ISessionService
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public long? PersonId { get; set; }

        /// <summary>
        /// First and last name with a space between; an empty part is left out.
        /// </summary>
        public string GetName()
        {
            return string.Join(" ", new[] { FirstName, LastName }).Trim();
        }
    }
}
