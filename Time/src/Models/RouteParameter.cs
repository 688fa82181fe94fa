namespace Time.Models
{
    /// <summary>
    /// Names of the query parameters that pages hand to each other in a route; each equals the
    /// [QueryProperty] name of the view model that receives it.
    /// </summary>
    public static class RouteParameter
    {
        public const string QPFilterAppToken = nameof(QPFilterAppToken);
        public const string QPPageMode = nameof(QPPageMode);
        public const string QPFlowMode = nameof(QPFlowMode);
        public const string QPNfc = nameof(QPNfc);
        public const string QPSuggesting = nameof(QPSuggesting);
    }
}
