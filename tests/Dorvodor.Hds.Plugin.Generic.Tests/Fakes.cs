using System;
using System.Linq;
using System.Reflection;
using System.IO;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Threading;

// Fake<T> and the rest of Vehicle and Ui stand in tests/Shared/PluginFakes.cs.
namespace Dorvodor.Hds.Plugin
{
    partial class Vehicle
    {
        /// <summary>A category whose datapoints are the given ones, whatever attributes are asked.</summary>
        public void Category(int id, params uint[] ids)
        {
            var category = new Fake<IXvdsCategory>();
            category.On = (name, args) => name == "GetDatapoints" ? ids.Select(i => Dp(i)).ToList() : null;
            Categories[id] = category.Object;
        }

        public IXvdsDatapoint Dp(uint id, string value = "0", string units = "")
        {
            if (!Datapoints.TryGetValue(id, out var dp))
            {
                dp = Datapoints[id] = new Fake<IXvdsDatapoint>();
                dp.Props["Id"] = id; dp.Props["Udi"] = (int)id; dp.Props["LongDescription"] = "Datapoint " + id; dp.Props["Module"] = Module.Object;
                dp.Props["Units"] = units;
                Set(id, value);
            }
            return dp.Object;
        }

        public void Set(uint id, string value)
        {
            var p = Datapoints[id].Props;
            p["Value"] = p["RawValue"] = p["EnglishValue"] = p["MetricValue"] = value;
            p["ValueWithUnit"] = (value + " " + p["Units"]).Trim();
        }
    }

    /// <summary>
    /// The host's services, and the view models' UI thread, which is the test's own. The base view
    /// model tells WPF's command manager of each change of its input and button flags, which has
    /// no PresentationCore to run in under Mono: Flag sets such a flag as the view finds it, so the
    /// view model's own setting of it is no change.
    /// </summary>
    static partial class Ui
    {
        public static void Init()
        {
            DispatcherHelper.Reset();
            DispatcherHelper.Initialize();
            History.Calls.Clear();
            HistoryService.Calls.Clear();
        }

        public static void Flag(Action set)
        {
            try { set(); } catch (FileNotFoundException e) when (e.Message.Contains("PresentationCore")) { }
        }

        /// <summary>Runs a protected handler of the view model, as its command would.</summary>
        public static object Call(object vm, string method, params object[] args)
        {
            try { return vm.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(vm, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
        }
    }
}
