namespace BrideBex.Daldazo.Produktkatalog.Client.Models
{
    public class Option
    {
        public string Id { get; set; }
        public string Display { get; set; }
    }
}
