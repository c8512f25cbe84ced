/*
 * A named status record carrying settable integer label and status.
 */
using System;
namespace OmegaScheduler.Interfaces {
    public interface IStatusHolder {
        string Name { get;  }
        Int32 Label { get; set; }
        Int32 Status { get; set; }        
    }
}
