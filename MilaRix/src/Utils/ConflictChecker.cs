/*
 * Decides whether an event overlaps in time with another event from a candidate collection, unless
 * conflicts are switched off globally. A static event lets other code excuse a found conflict for
 * a given type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Editors;

namespace MilaRix.Utils
{
    public class ConflictChecker
    {
        public static event ConflictCheckerHelper CheckIgnoreConflict;
        public static Boolean AllowConflicts=false;
        /// <summary>
        /// The activity must be a BaseObject, since its Session and Oid are read through that cast.
        /// Both the passed collection, which is changed in place, and the query are limited to the
        /// 50 latest by StartOn, so older candidates are not considered.
        /// </summary>
        public static bool CheckForConflict(IEvent activity, XPBaseCollection collection, Type type)
        {
            bool result = false;
            if (!AllowConflicts)
            {
                if (collection.Count == 0)
                    return false;
                collection.TopReturnedObjects = 50;
                collection.Sorting.Add(new SortProperty("StartOn", DevExpress.Xpo.DB.SortingDirection.Descending));

                using (
                    XPCollection alleventswithconflict = new XPCollection(((PersistentBase) (activity as BaseObject)).Session, type)
                    )
                {
                    alleventswithconflict.TopReturnedObjects = 50;
                    alleventswithconflict.Sorting.Add(new SortProperty("StartOn", DevExpress.Xpo.DB.SortingDirection.Descending));
                    var orlist = new List<CriteriaOperator>();
                    // Collects an Oid match for each candidate other than the activity; when the
                    // activity is the only candidate, nothing can conflict and the check ends.
                    foreach (BaseObject item in collection)
                    {
                        if (item.Oid != (activity as BaseObject).Oid)
                            orlist.Add(new BinaryOperator("Oid", item.Oid));
                        else if (collection.Count == 1)
                            return false;
                    }
                    var andlist = new List<CriteriaOperator>();
                    andlist.Add(new GroupOperator(GroupOperatorType.Or,orlist.ToArray()));
                    // Two intervals overlap when each starts before the other ends; with strict
                    // comparisons, 10:00–11:00 and 11:00–12:00 do not conflict, while 10:00–11:00
                    // and 10:30–11:30 do.
                    andlist.Add(new BinaryOperator("StartOn", activity.EndOn, BinaryOperatorType.Less));
                    andlist.Add(new BinaryOperator("EndOn", activity.StartOn, BinaryOperatorType.Greater));
                    andlist.Add(new BinaryOperator("Oid",(activity as BaseObject).Oid,BinaryOperatorType.NotEqual));
                    alleventswithconflict.Criteria = new GroupOperator(GroupOperatorType.And,andlist.ToArray());
                    result = alleventswithconflict.Count > 0;
                }
            }
            if (result && CheckIgnoreConflict != null)
            {
                // A handler returning true for the type clears the conflict; with several
                // handlers, only the last return value is used.
                result = !CheckIgnoreConflict(type);
            }
            return result;
        }
    }
}
