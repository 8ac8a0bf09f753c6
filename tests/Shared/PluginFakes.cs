// The fakes that the plugin tests with recorded calls share (linked into the Caterpillar, Ddec, Ralvomex, Torlalor, Generic,
// Lmt and Torronix tests): each family's Fakes.cs holds the rest of its Vehicle and Ui.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using CommonServiceLocator;
using Dorvodor.Hds.Common.Services;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Ioc;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Dorvodor.Hds.Plugin
{
    /// <summary>
    /// An interface whose properties keep what is set on them, whose events keep their handlers and
    /// whose other calls are recorded and answered by On.
    /// </summary>
    class Fake<T> : RealProxy where T : class
    {
        public readonly Dictionary<string, object> Props = new Dictionary<string, object>();
        public readonly List<(string Name, object[] Args)> Calls = new List<(string, object[])>();
        public Func<string, object[], object> On = (name, args) => null;
        public Fake() : base(typeof(T)) => Object = (T)GetTransparentProxy();
        public T Object { get; }

        public object[] Last(string name) => Calls.Last(c => c.Name == name).Args;

        public void Raise(string evt, object e) => (Props[evt] as Delegate)?.DynamicInvoke(Object, e);

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var name = call.MethodName;
            var type = ((MethodInfo)call.MethodBase).ReturnType;
            object ret = null;
            if (name.StartsWith("get_") && Props.TryGetValue(name.Substring(4), out var value)) ret = value;
            else if (name.StartsWith("set_")) Props[name.Substring(4)] = call.Args[0];
            else if (name.StartsWith("add_")) Props[name.Substring(4)] = Delegate.Combine(Props.TryGetValue(name.Substring(4), out var d) ? (Delegate)d : null, (Delegate)call.Args[0]);
            else if (name.StartsWith("remove_")) Props[name.Substring(7)] = Delegate.Remove(Props.TryGetValue(name.Substring(7), out var d) ? (Delegate)d : null, (Delegate)call.Args[0]);
            else { Calls.Add((name, call.Args)); ret = On(name, call.Args); }
            if (ret == null && type != typeof(void) && type.IsValueType) ret = Activator.CreateInstance(type);
            return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
        }
    }

    /// <summary>A vehicle module: datapoints by id, replies and subscriptions recorded.</summary>
    partial class Vehicle
    {
        public readonly Fake<IXvdsModule> Module = new Fake<IXvdsModule>();
        public readonly Dictionary<uint, Fake<IXvdsDatapoint>> Datapoints = new Dictionary<uint, Fake<IXvdsDatapoint>>();
        public readonly Dictionary<int, IXvdsCategory> Categories = new Dictionary<int, IXvdsCategory>();

        public Vehicle(int moduleId = 0)
        {
            Module.Props["ModuleId"] = moduleId;
            Module.Props["UnitType"] = UnitType.English;
            Module.On = (name, args) =>
                name == "CreateDatapoint" ? Dp((uint)args[0]) :
                name == "GetCategoryById" ? (Categories.TryGetValue((int)args[0], out var c) ? c : null) :
                name == "GetDatapoint" ? (Datapoints.TryGetValue(Convert.ToUInt32(args[0]), out var dp) ? dp.Object : null) :
                name == "SendMessageResponse" || name.EndsWith("Datapoints") ? (object)true : null;
        }

        public void Receive(uint id, string value) { Set(id, value); Module.Raise("DatapointReceived", new DatapointReceivedEventArgs(Dp(id))); }

        public List<string> Replies => Module.Calls.Where(c => c.Name == "SendMessageResponse").Select(c => (string)c.Args[1]).ToList();
    }

    /// <summary>The host's services.</summary>
    static partial class Ui
    {
        public static readonly Fake<IVehicleHistoryStorage> History = new Fake<IVehicleHistoryStorage>();
        public static readonly Fake<IVehicleHistoryStorageService> HistoryService = new Fake<IVehicleHistoryStorageService>();
        public static readonly Fake<IRecordingService> Recording = new Fake<IRecordingService>();
        public static readonly Fake<IDatapointService> Datapoints = new Fake<IDatapointService>();

        static Ui()
        {
            SimpleIoc.Default.Register(() => History.Object);
            SimpleIoc.Default.Register(() => HistoryService.Object);
            SimpleIoc.Default.Register(() => Recording.Object);
            SimpleIoc.Default.Register(() => Datapoints.Object);
            SimpleIoc.Default.Register(() => new Fake<IQuickListService>().Object);
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
        }
    }
}
