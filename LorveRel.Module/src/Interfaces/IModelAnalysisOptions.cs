using System;
using DevExpress.ExpressApp.Model;

namespace LorveRel.Module.Interfaces
{
    /// <summary>
    /// The report dates kept in the user's model Options; MinValue means none saved yet.
    /// </summary>
    public interface IModelAnalysisOptions : IModelNode
    {
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        DateTime BlackoutDate { get; set; }
    }
}
