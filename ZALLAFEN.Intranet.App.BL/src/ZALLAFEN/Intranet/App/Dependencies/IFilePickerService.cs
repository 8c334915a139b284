/*
 * Contract to pick a file asynchronously and to check for a drive.
 */
using System.Threading.Tasks;
using ZALLAFEN.Intranet.App.BL.Service;

namespace ZALLAFEN.Intranet.App.Dependencies
{
    public interface IFilePickerService
    {
        Task<FileData> PickFile();
        Task<bool> HasDrive();
    }
}
