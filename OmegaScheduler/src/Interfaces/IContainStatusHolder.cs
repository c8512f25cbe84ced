/*
 * Contract for objects offering a list of statuses and a current, settable status.
 */
using System;
using System.Collections;
namespace OmegaScheduler.Interfaces {
    public interface IContainStatusHolder {
        IList GetStatusList();
        void SetStatus(IStatusHolder status);
        IStatusHolder GetStatus();
        Type GetStatusType();
    }
}
