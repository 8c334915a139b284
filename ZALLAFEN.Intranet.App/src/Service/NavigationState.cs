namespace ZALLAFEN.Intranet.App.Service
{
    /// <summary>
    /// Plain holder describing a navigation request: the option, its origin and two optional
    /// parameters.
    /// </summary>
    public class NavigationState
    {
        public string Option { get; set; }

        public string From { get; set; }

        public object Parameter { get; set; }

        public string Parameter2 { get; set; }
    }
}
