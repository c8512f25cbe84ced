/*
 * Typed SOAP client in which each public method wraps one web method. A method sends its arguments
 * by position through Invoke and, where there is a result, casts the first element of the returned
 * array to its type. The key that Initiate returns ties the later calls together: UploadFile,
 * FinalizeAndEmail and Close all take it first. The event-args classes at the end only forward the
 * standard error, cancelled and user-state values for asynchronous completions and add no fields.
 */
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace DorriTia.com.zalsato.backup
{
    /// <summary>
    /// Client of the offsite backup web service (SOAP) at Url (a destination's Address): a session
    /// is opened for a number of parts, each part is uploaded with its index, and the service joins
    /// them, checks the checksum and sends the notice.
    /// </summary>
    [WebServiceBinding(Name = "BackupServiceSoap", Namespace = BackupService.ServiceNamespace)]
    public class BackupService : SoapHttpClientProtocol
    {
        /// <summary>
        /// This one value is both the SOAP action prefix and the request and response namespace on
        /// every method below, so changing it changes every message the client sends.
        /// </summary>
        public const string ServiceNamespace = "http://backup.zalsato.com/";

        /// <summary>
        /// Document/literal, wrapped: the request element is named after the method and carries the
        /// arguments as child elements in the order of the object array.
        /// </summary>
        [SoapDocumentMethod(ServiceNamespace + "Open", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void Open()
        {
            Invoke("Open", new object[0]);
        }

        [SoapDocumentMethod(ServiceNamespace + "Initiate", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string Initiate(string licenseData, int parts)
        {
            // The returned string is the key that every later call of the same session passes
            // back.
            return (string)Invoke("Initiate", new object[] { licenseData, parts })[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "UploadFile", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void UploadFile(string key, [System.Xml.Serialization.XmlElement(DataType = "base64Binary")] byte[] data, int index)
        {
            // The XmlElement data type sends the bytes as base64 text inside the envelope, so each
            // part travels at about four thirds of its size.
            Invoke("UploadFile", new object[] { key, data, index });
        }

        [SoapDocumentMethod(ServiceNamespace + "FinalizeAndEmail", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool FinalizeAndEmail(string key, string fileName, string md5, string email)
        {
            return (bool)Invoke("FinalizeAndEmail", new object[] { key, fileName, md5, email })[0];
        }

        [SoapDocumentMethod(ServiceNamespace + "Close", RequestNamespace = ServiceNamespace, ResponseNamespace = ServiceNamespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void Close(string key)
        {
            Invoke("Close", new object[] { key });
        }
    }

    public class OpenCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal OpenCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class UploadFileCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal UploadFileCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class FinalizeCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal FinalizeCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class FinalizeAndEmailCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal FinalizeAndEmailCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class TestSetupCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal TestSetupCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }

    public class InitiateCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal InitiateCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState) { }
    }
}
