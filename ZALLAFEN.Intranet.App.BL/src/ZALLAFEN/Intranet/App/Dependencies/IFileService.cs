/*
 * Contract to save byte content under a filename, show that file, and check whether it exists.
 */
namespace ZALLAFEN.Intranet.App.Dependencies
{
    public interface IFileService
    {
        void Save(string filename, byte[] content);
        void Show(string filename);
        bool Exists(string filename);
    }
}
