namespace BrideBex.Daldazo.Produktkatalog.Client.Models
{
    /// <summary>
    /// What the catalogue opens with: its title, logo and background, and the root node.
    /// </summary>
    public class InitialData
    {
        public bool IsEnabled { get; set; }
        public string Title { get; set; }
        public string Logo { get; set; }
        public string Background { get; set; }
        public FolderNode Node { get; set; }
    }
}
