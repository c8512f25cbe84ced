/*
 * One connection's printers as they appear in XML replies; Stream is excluded from XML, and
 * because Printers is get-only the serializer fills the existing list.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Xml.Serialization;

namespace PelreVia.Models
{
    public class PrinterConnection
    {
        [XmlIgnore]
        public SslStream Stream { get; set; }

        List<PrinterDetails> printers = new List<PrinterDetails>();
        
        public Guid ConnectorID { get; set; }

        public List<PrinterDetails> Printers { get { return printers; } }
    }
}
