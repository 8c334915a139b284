using System;

namespace ZALLAFEN.Intranet.App.BL.ViewModel
{
    /// <summary>
    /// One document attached to a notice; its Id fetches the file.
    /// </summary>
    public class AvisDeatailDocViewModel
    {
        public Guid Id { get; set; }
        public string FileName { get; set; }
    }
}
