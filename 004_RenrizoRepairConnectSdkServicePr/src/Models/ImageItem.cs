namespace Renrizo.RepairConnect.Sdk.ServiceProxy.Models
{
    public class ImageItem
    {
        public string Id { get; set; }
        public string Type { get; set; }
        public string Caption { get; set; }
    }
}
