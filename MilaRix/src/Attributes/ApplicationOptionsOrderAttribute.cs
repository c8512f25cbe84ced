/*
 * Class-level attribute holding an integer Order; the parameterless constructor leaves Order at
 * zero and the other constructor sets it.
 */
using System;

namespace MilaRix.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ApplicationOptionsOrderAttribute : Attribute
    {

        public ApplicationOptionsOrderAttribute()
        {
        }

        public ApplicationOptionsOrderAttribute(int order)
        {
            this.Order = order;
        }

        public int Order
        {
            get;
            set;
        }

    }
}
