/*
 * Takes a photo or picks an existing one, both returning a PictureResult.
 */
using System.Threading.Tasks;
using DorvoRix.Models;

namespace DorvoRix.Services.Picture
{
    public interface IPictureService
    {
        Task<PictureResult> TakePictureAsync();

        Task<PictureResult> SelectPictureAsync();
    }
}
