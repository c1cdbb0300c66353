/*
 * Declares tile storage: async ImageSource lookup by base URL, zoom, x, y and plan id, saving
 * streams by URL, clearing, and size and count reports as strings.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PelveNix.Mobile.Services.Media
{
    public interface IImageStorrageService
    {
        Task<ImageSource> GetTile(string baseUrl, int zoom, int x, int y, Guid planId);

        void ClearTiles();

        string GetStorrageSize();

        string GetPlanTileCount();

        void SaveTile(string url, Stream data);
    }
}
