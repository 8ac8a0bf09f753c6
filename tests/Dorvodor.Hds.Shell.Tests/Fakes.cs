using System;
using Dorvodor.Hds.Common;
using Dorvodor.Hds.Common.Entities;
using Dorvodor.Xvds;

namespace Dorvodor.Hds.Shell.Tests
{
    /// <summary>Marks a view of the fake plugin with its form id, as plugin views are marked.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginViewAttribute : Attribute
    {
        public PluginViewAttribute(int formId) { FormId = formId; }
        public int FormId { get; }
    }

    [PluginView(4711)]
    public class FakeFormView { }

    /// <summary>A plugin whose view above shows form 4711.</summary>
    public class FakePlugin : IGuiExtensionPlugin
    {
        public event EventHandler<DisplayPluginViewEventArgs> DisplayPluginView;
        public IXvdsModule Module { get; set; }
        public void ParseMessage(string message) { }
        public void Dispose() { }
    }
}
