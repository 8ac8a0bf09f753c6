using System;

namespace Dorvodor.Hds.Plugin.Base.Entities
{
    /// <summary>
    /// Marks a UserControl as the view PluginBase builds for a start-test message with this form id.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PluginViewAttribute : Attribute
    {
        public PluginViewAttribute(FormId formId)
        {
            FormId = formId;
        }

        public FormId FormId { get; }
    }
}
