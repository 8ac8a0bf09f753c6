using GalaSoft.MvvmLight;

namespace Dorvodor.Hds.Common.Entities
{
    public class EnumItem : ObservableObject
    {
        public EnumItem(string id, string value)
        {
            Id = id;
            Value = value;
        }

        public string Id { get; private set; }
        public string Value { get; private set; }
    }
}
