/*
 * Root of the XML printer-list reply: a database ID, connections each holding printers, and
 * pairing codes, with both get-only lists filled in place when deserialized.
 */
using System;
using System.Collections.Generic;

namespace PelreVia.Models
{
    public class SourceApplication
    {
        List<PrinterConnection> connections = new List<PrinterConnection>();

        List<PairingCode> pairingCodes = new List<PairingCode>();

        public Guid DatabaseID { get; set; }

        public List<PrinterConnection> Connections { get { return connections; } }

        public List<PairingCode> PairingCodes { get { return pairingCodes; } }
    }
}
