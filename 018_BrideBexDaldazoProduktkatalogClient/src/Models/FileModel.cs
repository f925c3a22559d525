namespace BrideBex.Daldazo.Produktkatalog.Client.Models
{
    public class FileModel
    {
        public string Name { get; set; }
    }
}
