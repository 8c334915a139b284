namespace ZALLAFEN.Intranet.App.BL.Service
{
    /// <summary>
    /// A file picked on the device or taken with the camera.
    /// </summary>
    public class FileData
    {
        public string FileName { get; set; }

        public byte[] DataArray { get; set; }
    }
}
