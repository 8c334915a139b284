/*
 * Two operations: AvisRead takes nothing, and UpdateAvisCount takes an integer count.
 */
namespace ZALLAFEN.Intranet.App.BL.Service
{
    public interface IAvisService
    {
        void AvisRead();
        void UpdateAvisCount(int count);
    }
}
