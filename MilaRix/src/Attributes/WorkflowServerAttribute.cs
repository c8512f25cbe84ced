/*
 * Marker attribute with no members or data of its own.
 */
using System;

namespace MilaRix.Attributes
{
    public class WorkflowServerAttribute : Attribute 
    {
        public WorkflowServerAttribute()
        {
            
        }
    }
}
