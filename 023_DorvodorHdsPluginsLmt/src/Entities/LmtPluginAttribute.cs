/*
 * Marks a plugin class with the LmtFormId screen it serves. The attribute allows one per class,
 * because AllowMultiple defaults to false, and its value is read-only once constructed.
 */
using System;

namespace Dorvodor.Hds.Plugins.Lmt.Entities
{    
    [AttributeUsage(AttributeTargets.Class)]
    public class LmtPluginAttribute : Attribute
    {
        private LmtFormId formId;
        public LmtPluginAttribute(LmtFormId formId)
        {
            this.formId = formId;
        }

        public LmtFormId FormId
        {
            get
            {
                return formId;
            }
        }      
    }
}
