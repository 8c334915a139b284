/*
 * Asynchronously takes a picture with a float compression, yielding FileData.
 */
using System.Net.Http;
using System.Threading.Tasks;

namespace ZALLAFEN.Intranet.App.BL.Service
{
	public interface ICameraService
	{
		Task<FileData> TakePicture (float compression);
	}
}
