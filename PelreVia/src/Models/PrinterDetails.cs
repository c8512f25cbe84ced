/*
 * Identifies one printer by ID, path and name; Print sends only PrinterID to the server.
 */
using System;
using System.ComponentModel;

namespace PelreVia.Models
{
    [DefaultProperty("Name")]
    public class PrinterDetails
    {
        public Guid PrinterID { get; set; }

        public string PrinterPath { get; set; }

        public string Name { get; set; }
    }
}
