/*
 * A SOAP client proxy over SoapHttpClientProtocol for five web service operations, each offered as
 * a blocking call and as a Begin/End pair. Every method passes the operation name and its
 * arguments, in parameter order, to the base class's Invoke or BeginInvoke. The base class sends
 * the request to Url and returns the reply values as an object array, and the first element is
 * cast to the declared return type. Three operations take a key string, and GetData also takes a
 * timestamp and returns a DataSet. Nothing here ties the key to GetAuthKey's result, and no state
 * is kept besides Url.
 */
namespace PDTicker2.PDTickerWS {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Data;
    
    
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="PDTickerWSSoap", Namespace="http://tempuri.org/")]
    public partial class PDTickerWS : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public PDTickerWS() {
            // Default endpoint; callers can assign Url after construction to reach another server,
            // and every later call uses the new value.
            this.Url = "http://localhost/PDTickerWS/Ticker.asmx";
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Diagnostic", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Diagnostic() {
            // The name passed to Invoke must match this method's name, because the base class
            // reads the SOAP action and namespaces from the attribute on the method of that name;
            // a server fault surfaces as a SoapException.
            object[] results = this.Invoke("Diagnostic", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDiagnostic(System.AsyncCallback callback, object asyncState) {
            // Begin methods carry no attribute of their own; the name string lets BeginInvoke
            // reuse Diagnostic's metadata, and the returned IAsyncResult must later go to
            // EndDiagnostic.
            return this.BeginInvoke("Diagnostic", new object[0], callback, asyncState);
        }
        
        /// <remarks/>
        public string EndDiagnostic(System.IAsyncResult asyncResult) {
            // EndInvoke waits for the reply if it has not yet arrived, then yields the same array
            // shape as Invoke.
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetAuthKey", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAuthKey(string login, string password) {
            // Arguments go into the array in declaration order, so login and then password become
            // the wrapped request's child elements.
            object[] results = this.Invoke("GetAuthKey", new object[] {
                        login,
                        password});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetAuthKey(string login, string password, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAuthKey", new object[] {
                        login,
                        password}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndGetAuthKey(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/DropAuthKey", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool DropAuthKey(string key) {
            object[] results = this.Invoke("DropAuthKey", new object[] {
                        key});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginDropAuthKey(string key, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("DropAuthKey", new object[] {
                        key}, callback, asyncState);
        }
        
        /// <remarks/>
        public bool EndDropAuthKey(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/AuthKeyValidity", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int AuthKeyValidity(string key) {
            object[] results = this.Invoke("AuthKeyValidity", new object[] {
                        key});
            // The integer comes straight from the reply; its meaning is set by the server, not by
            // this proxy.
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginAuthKeyValidity(string key, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("AuthKeyValidity", new object[] {
                        key}, callback, asyncState);
        }
        
        /// <remarks/>
        public int EndAuthKeyValidity(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/GetData", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet GetData(string key, System.DateTime TimeStamp) {
            // TimeStamp is serialized as an XML date-time next to the key, and the DataSet is
            // rebuilt from the reply, schema included.
            object[] results = this.Invoke("GetData", new object[] {
                        key,
                        TimeStamp});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetData(string key, System.DateTime TimeStamp, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetData", new object[] {
                        key,
                        TimeStamp}, callback, asyncState);
        }
        
        /// <remarks/>
        public System.Data.DataSet EndGetData(System.IAsyncResult asyncResult) {
            // Call this once per BeginGetData result; the cast expects the reply's first value to
            // be a DataSet.
            object[] results = this.EndInvoke(asyncResult);
            return ((System.Data.DataSet)(results[0]));
        }
    }
}
