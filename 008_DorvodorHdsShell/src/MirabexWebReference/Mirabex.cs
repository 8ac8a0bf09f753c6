namespace Dorvodor.Hds.Shell.MirabexWebReference {
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void MirabexCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);


}
