using System;
using System.Linq;
using Dorvodor.Xvds;
using GalaSoft.MvvmLight.Threading;

// Fake<T> and the rest of Vehicle and Ui stand in tests/Shared/PluginFakes.cs.
namespace Dorvodor.Hds.Plugin
{
    partial class Vehicle
    {
        public IXvdsDatapoint Dp(uint id, string value = "0", string units = "")
        {
            if (!Datapoints.TryGetValue(id, out var dp))
            {
                dp = Datapoints[id] = new Fake<IXvdsDatapoint>();
                dp.Props["Id"] = id; dp.Props["LongDescription"] = "Datapoint " + id; dp.Props["Module"] = Module.Object;
                dp.Props["Value"] = value; dp.Props["Units"] = units; dp.Props["ValueWithUnit"] = (value + " " + units).Trim();
                dp.Props["RawValue"] = value; dp.Props["EnglishValue"] = value; dp.Props["MetricValue"] = value;
            }
            return dp.Object;
        }

        /// <summary>A category of the module holding the given datapoints.</summary>
        public void Category(int id, params uint[] ids)
        {
            var category = new Fake<IXvdsCategory>();
            category.Props["Description"] = "Category " + id;
            category.On = (name, args) => name == "GetDatapoints" ? ids.Select(i => Dp(i)).ToList() : null;
            Categories[id] = category.Object;
        }

        public void Set(uint id, string value) { var p = Datapoints[id].Props; p["Value"] = p["RawValue"] = p["EnglishValue"] = value; p["ValueWithUnit"] = (value + " " + p["Units"]).Trim(); }
    }

    /// <summary>
    /// The host's services, and the test's own thread as the UI thread. The base view model announces
    /// each change of its button states to WPF's command manager, which does not run under Mono:
    /// Flag makes such a change (the state is set, the announcement fails), so that the view model
    /// finds the state it sets already in place.
    /// </summary>
    static partial class Ui
    {
        public static void Flag(Action change)
        {
            try { change(); }
            catch (Exception e) when ((e.InnerException ?? e) is System.IO.FileNotFoundException) { }
        }

        public static void Init()
        {
            DispatcherHelper.Reset();
            DispatcherHelper.Initialize();
        }
    }
}
