/*
 * Attribute that stores one property name, passed to the constructor and kept in PropertyName.
 */
using System;

namespace MilaRix.Attributes
{
    public class GenerateOnSaveAttribute : Attribute
    {
        public GenerateOnSaveAttribute(String propertyname)
        {
            PropertyName = propertyname;
        }

        public  String PropertyName { get; set; }
       
    }
}
