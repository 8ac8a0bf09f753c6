using GalaSoft.MvvmLight;

namespace Dorvodor.Hds.Common.Entities
{
    public class EnumItem : ObservableObject
    {
        public string Id { get; private set; }
        public string Value { get; private set; }
    }
}
