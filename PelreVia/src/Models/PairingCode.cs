/*
 * Holds a pairing code and its creation time; the parameterless constructor leaves both unset,
 * while the other stamps Created with local time.
 */
using System;

namespace PelreVia.Models
{
    public class PairingCode
    {
        public PairingCode()
        { 
        }

        public PairingCode(string code)
        {
            Code = code;
            Created = DateTime.Now;
        }

        public string Code { get; set; }

        public DateTime Created { get; set; }
    }
}
