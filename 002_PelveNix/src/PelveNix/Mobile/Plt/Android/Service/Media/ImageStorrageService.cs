/*
 * Caches map tiles and plan elements as files in a "Plan" folder under the personal directory.
 * GetTile checks the cache first, downloads over HTTP on a miss and writes the result to disk
 * before returning a file-based image source. Plan elements use the same folder and the same write
 * path, with slashes in their URLs flattened into file names. The folder is created on demand by
 * most methods and can be wiped and measured.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using PelveNix.Mobile.Services.Cryptography;
using PelveNix.Mobile.Services.Media;
using Xamarin.Forms;

namespace PelveNix.Mobile.Plt.Android.Service.Media
{
    public class ImageStorrageService : IImageStorrageService, IPlanElementStorrageService
    {
        private HttpClient client;
        private readonly string _documentsPath;
        public ImageStorrageService()
        {
            HttpClientHandler httpClientHandler = new HttpClientHandler();
            client = new HttpClient(httpClientHandler);
            // Every tile and plan element lives in this one flat folder.
            _documentsPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Plan");
        }

        public async Task<ImageSource> GetTile(string baseUrl, int zoom, int x, int y, Guid planId)
        {
            // Creating the folder first means the exists check and the later write can rely on it.
            Directory.CreateDirectory(_documentsPath);
            var tileFileName = GetTileFileName(zoom, x, y, planId);

            if (!TileExists(tileFileName))
            {
                var url = GetUrlPath(baseUrl, zoom, x, y);
                var data = await DownloadTile(url);
                if (data != null)
                {
                    // The downloaded stream is written out first, so the image source reads it
                    // back from disk, and the next call for the same tile is a cache hit.
                    SaveTile(tileFileName, data);
                    var tilePath = System.IO.Path.Combine(_documentsPath, tileFileName);
                    return ImageSource.FromFile(tilePath);
                }

                // A failed download is not cached, so the next request tries the server again.
                return null;
            }
            else
            {
                var tilePath = System.IO.Path.Combine(_documentsPath, tileFileName);
                return ImageSource.FromFile(tilePath);
            }
        }

        public void ClearTiles()
        {
            var info = new DirectoryInfo(_documentsPath);
            if (info.Exists)
            {
                foreach (FileInfo file in info.GetFiles())
                {
                    file.Delete();
                }
                // Only top-level files are deleted before the folder itself is removed.
                System.IO.Directory.Delete(_documentsPath);
            }
        }

        public string GetPlanTileCount()
        {
            Directory.CreateDirectory(_documentsPath);
            // Counts files in every subfolder, returned as text.
            return Directory.GetFiles(_documentsPath, "*", SearchOption.AllDirectories).Length.ToString();
        }

        public string GetStorrageSize()
        {
            Directory.CreateDirectory(_documentsPath);
            DirectoryInfo directoryInfo = new DirectoryInfo(_documentsPath);
            if (directoryInfo.Exists)
            {
                // Bytes over 1048576 give megabytes; 3145728 bytes shows as "3.00 MB" under an
                // English culture.
                double directorySize = DirectorySize(directoryInfo, true) / 1048576.0;
                return $"{directorySize:N2}" + " MB";
            }
            else
            {
                // Only reached if the folder is missing right after being created.
                return "-error-";
            }
        }

        public void SaveTile(string path, Stream data)
        {
            Directory.CreateDirectory(_documentsPath);
            var link = System.IO.Path.Combine(_documentsPath, path);

            // The buffer is sized from the stream's Length, so the stream must report its length.
            byte[] bArray = new byte[data.Length];
            using (FileStream fs = new FileStream(link, FileMode.OpenOrCreate))
            {
                // The input stream is disposed after reading, so callers must not use it
                // afterwards.
                using (data)
                {
                    data.Read(bArray, 0, (int)data.Length);
                }
                fs.Write(bArray, 0, bArray.Length);
            }
        }

        public MemoryStream GetPlanElement(string url)
        {
            try
            {
                Directory.CreateDirectory(_documentsPath);
                // "a/b.png" is stored as "a_b.png", the same name SavePlanElement writes.
                var link = System.IO.Path.Combine(_documentsPath, url.Replace('/', '_'));
                var data = File.ReadAllBytes(link);
                return new MemoryStream(data);
            }
            catch
            {
            }

            // Any failure, including a missing file, gives null rather than an exception.
            return null;
        }

        public bool PlanElementExists(string url)
        {
            var link = System.IO.Path.Combine(_documentsPath, url.Replace('/', '_'));
            return File.Exists(link);
        }

        public void SavePlanElement(string url, MemoryStream data)
        {
            SaveTile(url.Replace('/', '_'), data);
        }

        private async Task<Stream> DownloadTile(string url)
        {
            var response = await client.GetAsync(url);

            switch (response.StatusCode)
            {
                case HttpStatusCode.OK:

                    // Only a 200 response returns content; every other status returns null.
                    return await response.Content.ReadAsStreamAsync();
            }

            return null;
        }

        private long DirectorySize(DirectoryInfo dInfo, bool includeSubDir)
        {
            long totalSize = dInfo.EnumerateFiles().Sum(file => file.Length);

            if (includeSubDir)
            {
                // Recurses into subfolders and adds their totals.
                totalSize += dInfo.EnumerateDirectories().Sum(dir => DirectorySize(dir, true));
            }
            return totalSize;
        }

        private string GetUrlPath(string baseUrl, int zoom, int x, int y)
        {
            // For zoom 3, x 4, y 5 the request path is "{baseUrl}/3/4_5.png".
            return $"{baseUrl}/{zoom}/{x}_{y}.png";
        }

        private string GetTileFileName(int zoom, int x, int y, Guid planId)
        {
            // The plan id prefixes the name so tiles of different plans do not collide, for
            // example "{planId}_3_4_5.png".
            return $"{planId}_{zoom}_{x}_{y}.png";
        }

        private bool TileExists(string path)
        {
            var link = System.IO.Path.Combine(_documentsPath, path);
            return File.Exists(link);
        }

    }
}
