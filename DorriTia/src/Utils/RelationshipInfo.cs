/*
 * One association link captured at export: owning type and collection property, owner and member
 * keys, and the member's type; each property becomes a column on the relationship sheet.
 */
using System;

namespace DorriTia.Utils
{
    public class RelationshipInfo
    {
        public Type ClassType { get; set; }
        public string PropertyName { get; set; }
        public object Oid { get; set; }
        public object RelatedOid { get; set; }
        public Type RelatedType { get; set; }

        public RelationshipInfo(Type classtype, string propertyname, object oid, object relatedoid, Type relatedtype)
        {
            ClassType = classtype;
            PropertyName = propertyname;
            Oid = oid;
            RelatedOid = relatedoid;
            RelatedType = relatedtype;
        }
    }
}
