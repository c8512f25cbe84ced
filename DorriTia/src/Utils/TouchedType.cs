/*
 * Marks a type visited during a backup or restore walk, and whether its dependencies are done.
 */
using System;

namespace DorriTia.Utils
{
    public class TouchedType
    {
        public Type Type { get; set; }
        public bool Complete { get; set; }
    }
}
