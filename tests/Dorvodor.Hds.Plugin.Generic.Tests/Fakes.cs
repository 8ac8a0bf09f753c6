using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using CommonServiceLocator;
using Dorvodor.Hds.Common.Services;
using Dorvodor.VehicleHistory.Data;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Threading;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Dorvodor.Hds.Plugin.Generic.Tests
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
    class Vehicle
    {
        public readonly Fake<IXvdsModule> Module = new Fake<IXvdsModule>();
        public readonly Dictionary<uint, Fake<IXvdsDatapoint>> Datapoints = new Dictionary<uint, Fake<IXvdsDatapoint>>();

        public Vehicle(int moduleId = 0)
        {
            Module.Props["ModuleId"] = moduleId;
            Module.Props["UnitType"] = UnitType.English;
            Module.On = (name, args) =>
                name == "CreateDatapoint" ? Dp((uint)args[0]) :
                name == "GetDatapoint" ? (Datapoints.TryGetValue(Convert.ToUInt32(args[0]), out var dp) ? dp.Object : null) :
                name == "SendMessageResponse" || name.EndsWith("Datapoints") ? (object)true : null;
        }

        public IXvdsDatapoint Dp(uint id, string value = "0", string units = "")
        {
            if (!Datapoints.TryGetValue(id, out var dp))
            {
                dp = Datapoints[id] = new Fake<IXvdsDatapoint>();
                dp.Props["Id"] = id; dp.Props["LongDescription"] = "Datapoint " + id; dp.Props["Module"] = Module.Object;
                dp.Props["Value"] = value; dp.Props["Units"] = units; dp.Props["ValueWithUnit"] = value + " " + units;
                dp.Props["RawValue"] = value; dp.Props["EnglishValue"] = value; dp.Props["MetricValue"] = value;
            }
            return dp.Object;
        }

        public void Set(uint id, string value) => Datapoints[id].Props["Value"] = Datapoints[id].Props["RawValue"] = Datapoints[id].Props["EnglishValue"] = value;

        public void Receive(uint id, string value) { Set(id, value); Module.Raise("DatapointReceived", new DatapointReceivedEventArgs(Dp(id))); }

        public List<string> Replies => Module.Calls.Where(c => c.Name == "SendMessageResponse").Select(c => (string)c.Args[1]).ToList();
    }

    /// <summary>
    /// The host's services, and a UI dispatcher on its own thread: the view models' UI work runs
    /// there in order, and Ui.Flush waits for it. WPF's command manager does not run under Mono, so
    /// the dispatcher drops what fails there.
    /// </summary>
    static class Ui
    {
        public static readonly Fake<IVehicleHistoryStorage> History = new Fake<IVehicleHistoryStorage>();
        public static readonly Fake<IVehicleHistoryStorageService> HistoryService = new Fake<IVehicleHistoryStorageService>();
        public static readonly Fake<IRecordingService> Recording = new Fake<IRecordingService>();
        public static readonly List<Exception> Dropped = new List<Exception>();

        static Ui()
        {
            SimpleIoc.Default.Register(() => History.Object);
            SimpleIoc.Default.Register(() => HistoryService.Object);
            SimpleIoc.Default.Register(() => Recording.Object);
            SimpleIoc.Default.Register(() => new Fake<IDatapointService>().Object);
            SimpleIoc.Default.Register(() => new Fake<IQuickListService>().Object);
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            var ready = new ManualResetEvent(false);
            var dispatcher = Type.GetType("System.Windows.Threading.Dispatcher, WindowsBase, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35");
            var thread = new Thread(() =>
            {
                DispatcherHelper.Initialize();
                var unhandled = dispatcher.GetEvent("UnhandledException");
                unhandled.AddEventHandler(UiDispatcher, Delegate.CreateDelegate(unhandled.EventHandlerType, typeof(Ui).GetMethod(nameof(Drop), BindingFlags.NonPublic | BindingFlags.Static)));
                ready.Set();
                dispatcher.GetMethod("Run").Invoke(null, null);
            }) { IsBackground = true };
            thread.Start();
            ready.WaitOne();
        }

        static object UiDispatcher => typeof(DispatcherHelper).GetProperty("UIDispatcher").GetValue(null);

        static void Drop(object sender, EventArgs e)
        {
            Dropped.Add((Exception)e.GetType().GetProperty("Exception").GetValue(e));
            e.GetType().GetProperty("Handled").SetValue(e, true);
        }

        public static void Flush() => UiDispatcher.GetType().GetMethod("Invoke", new[] { typeof(Delegate), typeof(object[]) }).Invoke(UiDispatcher, new object[] { new Action(() => { }), new object[0] });

        public static void Init() { }
    }
}
