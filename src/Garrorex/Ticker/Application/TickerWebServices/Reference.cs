namespace Garrorex.Ticker.Application.TickerWebServices {
    using System.Xml.Serialization;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void DiagnosticCompletedEventHandler(object sender, DiagnosticCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void GetAuthKeyCompletedEventHandler(object sender, GetAuthKeyCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void DropAuthKeyCompletedEventHandler(object sender, DropAuthKeyCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void AuthKeyValidityCompletedEventHandler(object sender, AuthKeyValidityCompletedEventArgs e);
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    public delegate void GetDataCompletedEventHandler(object sender, GetDataCompletedEventArgs e);

    /// <remarks>Event data that the completed-event delegates above name; nothing raises them.</remarks>
    public class DiagnosticCompletedEventArgs : System.EventArgs {}
    public class GetAuthKeyCompletedEventArgs : System.EventArgs {}
    public class DropAuthKeyCompletedEventArgs : System.EventArgs {}
    public class AuthKeyValidityCompletedEventArgs : System.EventArgs {}
    public class GetDataCompletedEventArgs : System.EventArgs {}
}
