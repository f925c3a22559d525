using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using BrideBex.Daldazo.Produktkatalog.Client.Models;

namespace BrideBex.Daldazo.Produktkatalog.Client
{
    public interface IKonfiguratorClient
    {
        Task<bool> IsOnline();

        Task<InitialData> GetInitialData();

        Task<FolderNode> GetEntry(string id);

        Task<BitmapImage> GetImage(string path);

        Task<BitmapImage> GetImageOffline(string path);

        Task SaveFiles(string folderId, string targetPath);
    }
}
