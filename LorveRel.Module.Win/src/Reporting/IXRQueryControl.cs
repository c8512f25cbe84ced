/*
 * Lets report controls expose the business object type their query reads.
 */
using System;

namespace LorveRel.Module.Win.Reporting
{
    public interface IXRQueryControl
    {
        Type QueryDataType { get; set; }
    }
}
