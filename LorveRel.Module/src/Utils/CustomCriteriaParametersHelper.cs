/*
 * Holds process-wide criteria parameters in one shared instance. Its three dates are read by the
 * StartDate, EndDate and BlackoutDate criteria functions, and a dictionary of named values is
 * reached through the indexer. Every date setter raises the static OnChanged event, which
 * LorveRelModule uses to copy the dates into the application model and save it.
 */
using System;
using System.Collections.Generic;

namespace LorveRel.Module.Utils
{
    /// <summary>
    /// Singleton pattern to avoid DI holdover
    /// </summary>
    public class CustomCriteriaParametersHelper
    {
        private static readonly CustomCriteriaParametersHelper instance = new CustomCriteriaParametersHelper();

        private Dictionary<string, object> CustomParameters = new Dictionary<string, object>();

        /// <summary>
        /// Being private, the constructor leaves the eagerly created static field as the only
        /// instance.
        /// </summary>
        private CustomCriteriaParametersHelper()
        { }

        public static CustomCriteriaParametersHelper Instance
        {
            get
            {
                return instance;
            }
        }

        #region Change Status and Notification
        /// <summary>
        /// Raised with a null sender and empty arguments, so handlers must read the values from
        /// Instance.
        /// </summary>
        public static event EventHandler OnChanged;

        private void NotifyChange()
        {
            if (OnChanged != null)
                OnChanged(null, EventArgs.Empty);
        }
        #endregion Change status

        #region Date Values
        private DateTime _StartDate;
        private DateTime _EndDate;
        private DateTime _BlackoutDate;

        public DateTime StartDate
        {
            get { return _StartDate; }
            set
            {
                _StartDate = value;
                // The event is raised even when the new value equals the old one.
                NotifyChange();
            }
        }

        public DateTime EndDate
        {
            get
            {
                return _EndDate;
            }
            set
            {
                // A value at exactly midnight is moved to the last tick of that day, so ranges
                // include the whole end day; a value with any time part is stored unchanged.
                _EndDate = (value.Date == value) ? value.Date.AddDays(1).AddTicks(-1) : value;
                NotifyChange();
            }
        }

        public DateTime BlackoutDate
        {
            get { return _BlackoutDate; }
            set
            {
                _BlackoutDate = value;
                NotifyChange();
            }
        }
        #endregion Date Values

        public void ClearCustomParameters()
        {
            // Only the named values are cleared; the three dates keep their values.
            CustomParameters.Clear();
        }

        public object this[string key]
        {
            get
            {
                // A missing key reads as null, the same as a key that was stored with null.
                if (CustomParameters.ContainsKey(key))
                    return CustomParameters[key];
                else
                    return null;
            }
            set
            {
                // Setting either adds the key or overwrites it, so assigning an existing key again
                // does not throw.
                if (CustomParameters.ContainsKey(key))
                    CustomParameters[key] = value;
                else
                    CustomParameters.Add(key, value);
            }
        }
    }
}
