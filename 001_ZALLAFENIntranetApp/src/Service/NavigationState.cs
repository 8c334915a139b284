namespace ZALLAFEN.Intranet.App.Service
{
    /// <summary>
    /// Plain holder describing a navigation request: the option, its origin and an optional
    /// parameter.
    /// </summary>
    public class NavigationState
    {
        public string Option { get; set; }

        public string From { get; set; }

        public object Parameter { get; set; }
    }
}
