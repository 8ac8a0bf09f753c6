#pragma warning disable 1591

namespace Dorvodor.Registration.Api.SoftwareService {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SoftwareSoap", Namespace="http://www.dorvodor.com/")]
    public partial class Software : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback NotifyInstallOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUpgradeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetUpdateOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetHelpMenuItemsOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public event NotifyInstallCompletedEventHandler NotifyInstallCompleted;
        
        /// <remarks/>
        public event GetUpgradeCompletedEventHandler GetUpgradeCompleted;
        
        /// <remarks/>
        public event GetUpdateCompletedEventHandler GetUpdateCompleted;
        
        /// <remarks/>
        public event GetHelpMenuItemsCompletedEventHandler GetHelpMenuItemsCompleted;

        public new string Url { get => base.Url; set => base.Url = value; }

        public new bool UseDefaultCredentials { get => base.UseDefaultCredentials; set => base.UseDefaultCredentials = value; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dorvodor.com/")]
    public partial class SoftwareUpgrade {

        private string nameField;

        private string versionField;

        private string downloadUrlField;

        private string marketingUrlField;

        private string messageField;

        private System.DateTime releaseDtField;

        public string Name { get; set; }

        public string Version { get; set; }

        public string DownloadUrl { get; set; }

        public string MarketingUrl { get; set; }

        public string Message { get; set; }

        /// <remarks/>
        public System.DateTime ReleaseDt { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dorvodor.com/")]
    public partial class HelpMenuItem {
        
        private string descriptionField;
        
        private string linkField;
        
        private string thumbLinkField;
        
        private string miscDataField;
        
        private HelpMenuItem[] itemsField;

        public string Description { get; set; }

        public string Link { get; set; }

        public string ThumbLink { get; set; }

        public string MiscData { get; set; }

        public HelpMenuItem[] Items { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.dorvodor.com/")]
    public partial class SoftwareUpdate {
        
        private string nameField;
        
        private string versionField;
        
        private string downloadUrlField;
        
        private string commandLineField;
        
        private string[] launchPathsField;
        
        private System.DateTime releaseDtField;

        public string Name { get; set; }

        public string Version { get; set; }

        public string DownloadUrl { get; set; }

        public string CommandLine { get; set; }

        public string[] LaunchPaths { get; set; }

        /// <remarks/>
        public System.DateTime ReleaseDt { get; set; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class NotifyInstallCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal NotifyInstallCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                return ((bool)(results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetUpgradeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal GetUpgradeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SoftwareUpgrade Result {
            get {
                return ((SoftwareUpgrade)(results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetUpdateCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal GetUpdateCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public SoftwareUpdate Result {
            get {
                return ((SoftwareUpdate)(results[0]));
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetHelpMenuItemsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        private object[] results;
        
        internal GetHelpMenuItemsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public HelpMenuItem[] Result {
            get {
                return ((HelpMenuItem[])(results[0]));
            }
        }
    }
}

#pragma warning restore 1591
