using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CommonServiceLocator;
using Dorvodor.Hds.Common.Services;
using Dorvodor.Hds.Plugin.Base.ViewModel;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Ioc;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Dorvodor.Hds.Plugin.Base.Tests
{
    class TestViewModel : PluginViewModelBase
    {
        static TestViewModel() => Host.Register();

        public List<string[]> Received = new List<string[]>();
        public override void ParseMessage(string[] fields) => Received.Add(fields);
        public void Populate(int categoryId) => PopulateAssociatedParameters(categoryId);
    }

    /// <summary>Subscribes through the module, as the shell's service does.</summary>
    class FakeDatapointService : IDatapointService
    {
        public void SubscribeDatapoints(IXvdsModule module, IEnumerable<IXvdsDatapoint> datapoints) => module.SubscribeDatapoints(datapoints.ToList());
        public void UnsubscribeDatapoints(IXvdsModule module, IEnumerable<IXvdsDatapoint> datapoints) => module.UnsubscribeDatapoints(datapoints.ToList());
        public void UnsubscribeDatapoints(IXvdsModule module) => module.UnsubscribeDatapoints();
        public void SubscribeRecordingDatapoints(IList<IXvdsDatapoint> datapoints) { }
        public void UnsubscribeRecordingDatapoints() { }
        public void SubscribeDatapoint(IXvdsDatapoint datapoint) { }
        public void UnsubscribeDatapoint(IXvdsDatapoint datapoint) { }
        public IList<IXvdsDatapoint> Datapoints => null;
    }

    class FakeQuickListService : IQuickListService
    {
        public List<IXvdsDatapoint> Items = new List<IXvdsDatapoint>();
        public ReadOnlyCollection<IXvdsDatapoint> QuickList => Items.AsReadOnly();
        public int MaxCount => 10; public int Count => Items.Count; public bool IsFull => false;
        public bool Contains(IXvdsDatapoint datapoint) => Items.Contains(datapoint);
        public bool Add(IXvdsDatapoint datapoint) { Items.Add(datapoint); return true; }
        public void Remove(IXvdsDatapoint datapoint) => Items.Remove(datapoint);
        public void Clear() => Items.Clear();
    }

    static class Host
    {
        public static FakeQuickListService QuickList = new FakeQuickListService();

        public static void Register()
        {
            SimpleIoc.Default.Register<IDatapointService>(() => new FakeDatapointService());
            SimpleIoc.Default.Register<IQuickListService>(() => QuickList);
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
        }
    }
}
