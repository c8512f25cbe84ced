/*
 * Names one reference property whose value is set in the second import pass.
 */
using System;

namespace DorriTia.Utils
{
    public class PostponedProperty
    {
        public Type Type { get; set; }
        public string PropertyName { get; set; }
    }
}
