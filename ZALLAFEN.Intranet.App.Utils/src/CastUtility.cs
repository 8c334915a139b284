/*
 * Provides an extension that casts any object to T, yielding default(T) whenever the cast throws.
 */
namespace ZALLAFEN.Intranet.App.Utils
{
    public static class CastUtility
    {
        public static T SafeCast<T>(this object obj)
        {
            try
            {
                return (T)obj;
            }
            catch
            {
                return default(T);
            }
        }
    }
}
