/*
 * Defines a persistent XPO business object made of spare typed slots: six date-times, twenty
 * booleans, ten default-length strings, twenty-two references to the AdditionalFieldsLookup1 to
 * AdditionalFieldsLookup22 classes, four decimals, four integers, two times, twenty
 * unlimited-length strings, one phone, one address and a one-to-many Info collection. None of the
 * properties has a backing field. Each getter reads from XPO's internal value store through
 * GetPropertyValue, and each setter writes through SetPropertyValue under the same string key, so
 * that key is the only link between a getter, its setter and the stored value. Every slot is
 * hidden from XAF list, detail and lookup views, except AdditionalTime2, which still appears in
 * detail views.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Security;
using DevExpress.Xpo.DB;
using OmegaAddresses.Models;
using OmegaPhones.Models;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Model;

namespace DALMERO.Module.Models.Generic
{
    /// <summary>
    /// Inheriting BaseObject gives each record a Guid key named Oid, so this class declares no key
    /// of its own. With no table attributes on the class, XPO maps it to a table named after the
    /// class and maps each public read-write property below to a column of the same name.
    /// </summary>
    public class AdditionalFields : BaseObject
    {
        /// <summary>
        /// XPO needs this Session constructor both when code creates a new instance and when it
        /// loads existing records. The session passed in decides which unit of work tracks the
        /// object's changes and later saves them, so create instances through the session or object
        /// space that should commit them.
        /// </summary>
        public AdditionalFields(Session session) : base(session) { }

        #region Date Time Fields

        /// <summary>
        /// The three Visible attributes hide this slot from XAF list views, detail views and lookup
        /// list views. The value is still persisted and can be read or set from code, and model
        /// customizations can still surface it.
        /// </summary>
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public DateTime AdditionalDateTime1
        {
            // If the value store yields null, for example on a new object before any assignment,
            // Convert.ToDateTime returns DateTime.MinValue, so callers see MinValue rather than
            // null for an unset date.
            get { return Convert.ToDateTime(GetPropertyValue("AdditionalDateTime1")); }
            // SetPropertyValue compares the new value with the stored one and raises change
            // notification only when they differ. That notification is how the session learns the
            // object is dirty and must be saved on the next commit.
            set { SetPropertyValue<DateTime>("AdditionalDateTime1", value); }

        }

        /// <summary>
        /// All six date-time slots follow the same pattern. The string passed to GetPropertyValue
        /// and SetPropertyValue must match the property name exactly, because the getter and setter
        /// share that key; if a copy-pasted key is left unchanged, two properties would read and
        /// write the same slot.
        /// </summary>
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public DateTime AdditionalDateTime2
        {
            // With no backing field, the value lives only in XPO's value store. Renaming the
            // property without renaming the key string splits the getter and setter apart.
            get { return Convert.ToDateTime(GetPropertyValue("AdditionalDateTime2")); }
            set { SetPropertyValue<DateTime>("AdditionalDateTime2", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public DateTime AdditionalDateTime3
        {
            get { return Convert.ToDateTime(GetPropertyValue("AdditionalDateTime3")); }
            set { SetPropertyValue<DateTime>("AdditionalDateTime3", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public DateTime AdditionalDateTime4
        {
            // The conversion accepts whatever object the store returns. A stored DateTime comes
            // back unchanged, and an unset value becomes MinValue as in AdditionalDateTime1.
            get { return Convert.ToDateTime(GetPropertyValue("AdditionalDateTime4")); }
            set { SetPropertyValue<DateTime>("AdditionalDateTime4", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public DateTime AdditionalDateTime5
        {
            get { return Convert.ToDateTime(GetPropertyValue("AdditionalDateTime5")); }
            // SetPropertyValue takes the generic DateTime overload, so the value is stored boxed
            // as DateTime and the getter's Convert.ToDateTime is an unboxing step in the normal
            // case.
            set { SetPropertyValue<DateTime>("AdditionalDateTime5", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public DateTime AdditionalDateTime6
        {
            get { return Convert.ToDateTime(GetPropertyValue("AdditionalDateTime6")); }
            set { SetPropertyValue<DateTime>("AdditionalDateTime6", value); }

        }

        #endregion

        #region Boolean Fields

        /// <summary>
        /// The twenty boolean slots are hidden from every XAF view in the same way as the
        /// date-times. Each one maps to its own column.
        /// </summary>
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean1
        {
            // Convert.ToBoolean(null) returns false, so an unset flag and a flag explicitly set to
            // false read the same. Code cannot use these slots to tell "never set" from "false".
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean1")); }
            // Setting the same value twice raises no change notification, so assigning false to a
            // new object's flag may not mark the object as modified.
            set { SetPropertyValue<bool>("AdditionalBoolean1", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean2
        {
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean2")); }
            set { SetPropertyValue<bool>("AdditionalBoolean2", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean3
        {
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean3")); }
            set { SetPropertyValue<bool>("AdditionalBoolean3", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean4
        {
            // Each slot reads and writes the same key under its own name. Copying this block to
            // add a slot means editing both key strings along with the property name.
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean4")); }
            set { SetPropertyValue<bool>("AdditionalBoolean4", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean5
        {
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean5")); }
            set { SetPropertyValue<bool>("AdditionalBoolean5", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean6
        {
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean6")); }
            set { SetPropertyValue<bool>("AdditionalBoolean6", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean7
        {
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean7")); }
            set { SetPropertyValue<bool>("AdditionalBoolean7", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean8
        {
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean8")); }
            set { SetPropertyValue<bool>("AdditionalBoolean8", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean9
        {
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean9")); }
            set { SetPropertyValue<bool>("AdditionalBoolean9", value); }

        }

        /// <summary>
        /// Slot numbering is only part of the name. Nothing in this class links AdditionalBoolean10
        /// to AdditionalBoolean9 or gives the numbers any order.
        /// </summary>
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean10
        {
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean10")); }
            set { SetPropertyValue<bool>("AdditionalBoolean10", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean11
        {
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean11")); }
            set { SetPropertyValue<bool>("AdditionalBoolean11", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean12
        {
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean12")); }
            set { SetPropertyValue<bool>("AdditionalBoolean12", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean13
        {
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean13")); }
            set { SetPropertyValue<bool>("AdditionalBoolean13", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean14
        {
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean14")); }
            set { SetPropertyValue<bool>("AdditionalBoolean14", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean15
        {
            // The getter has the same null-to-false behaviour as AdditionalBoolean1. Queries that
            // filter on this column may see null in the database for rows written before the
            // column existed, even though the property reads false.
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean15")); }
            set { SetPropertyValue<bool>("AdditionalBoolean15", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean16
        {
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean16")); }
            set { SetPropertyValue<bool>("AdditionalBoolean16", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean17
        {
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean17")); }
            set { SetPropertyValue<bool>("AdditionalBoolean17", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean18
        {
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean18")); }
            set { SetPropertyValue<bool>("AdditionalBoolean18", value); }

        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean19
        {
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean19")); }
            set { SetPropertyValue<bool>("AdditionalBoolean19", value); }

        }

        /// <summary>
        /// Last boolean slot. A new flag needs its own property with a matching key string, and XPO
        /// derives its column from that property.
        /// </summary>
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool AdditionalBoolean20
        {
            get { return Convert.ToBoolean(GetPropertyValue("AdditionalBoolean20")); }
            set { SetPropertyValue<bool>("AdditionalBoolean20", value); }

        }

        #endregion

        #region String Fields

        /// <summary>
        /// These string slots carry no Size attribute, so XPO gives each one its default string
        /// column length of 100 characters. Longer text belongs in the AdditionalLongString slots,
        /// which are unlimited.
        /// </summary>
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public string AdditionalString1
        {
            // A plain cast is used instead of a Convert call because string is a reference type.
            // An unset slot therefore returns null here, not an empty string, and callers must
            // handle null.
            get { return (string)GetPropertyValue("AdditionalString1"); }
            // Assigning null and assigning an empty string are different stored values. Moving
            // from one to the other counts as a change and marks the object modified.
            set { SetPropertyValue<string>("AdditionalString1", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public string AdditionalString2
        {
            get { return (string)GetPropertyValue("AdditionalString2"); }
            set { SetPropertyValue<string>("AdditionalString2", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public string AdditionalString3
        {
            get { return (string)GetPropertyValue("AdditionalString3"); }
            set { SetPropertyValue<string>("AdditionalString3", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public string AdditionalString4
        {
            get { return (string)GetPropertyValue("AdditionalString4"); }
            set { SetPropertyValue<string>("AdditionalString4", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public string AdditionalString5
        {
            get { return (string)GetPropertyValue("AdditionalString5"); }
            // Same 100-character default as the other short strings. Whether text longer than that
            // is truncated or rejected is decided by the database when the session commits, not by
            // this setter.
            set { SetPropertyValue<string>("AdditionalString5", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public string AdditionalString6
        {
            get { return (string)GetPropertyValue("AdditionalString6"); }
            set { SetPropertyValue<string>("AdditionalString6", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public string AdditionalString7
        {
            get { return (string)GetPropertyValue("AdditionalString7"); }
            set { SetPropertyValue<string>("AdditionalString7", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public string AdditionalString8
        {
            get { return (string)GetPropertyValue("AdditionalString8"); }
            set { SetPropertyValue<string>("AdditionalString8", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public string AdditionalString9
        {
            get { return (string)GetPropertyValue("AdditionalString9"); }
            set { SetPropertyValue<string>("AdditionalString9", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public string AdditionalString10
        {
            get { return (string)GetPropertyValue("AdditionalString10"); }
            // Last short-string slot. It has the same null-on-unset behaviour as
            // AdditionalString1.
            set { SetPropertyValue<string>("AdditionalString10", value); }
        }

        #endregion

        #region Additional Fields Lookups

        /// <summary>
        /// Each lookup slot has its own class, AdditionalFieldsLookup1 through
        /// AdditionalFieldsLookup22. A slot can therefore hold only objects of its paired class,
        /// and XPO stores it as a reference column pointing at that class's key.
        /// </summary>
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup1 AdditionalFieldsLookup1
        {
            // Casting null to a reference type yields null, so an empty lookup returns null
            // without error. The typed setter means the store only ever holds an
            // AdditionalFieldsLookup1 or null under this key.
            get { return (AdditionalFieldsLookup1)GetPropertyValue("AdditionalFieldsLookup1"); }
            // Assigning a lookup object from a different session than this object's session is not
            // allowed by XPO. Load the lookup through the same session or object space before
            // assigning it here.
            set { SetPropertyValue<AdditionalFieldsLookup1>("AdditionalFieldsLookup1", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup2 AdditionalFieldsLookup2
        {
            get { return (AdditionalFieldsLookup2)GetPropertyValue("AdditionalFieldsLookup2"); }
            set { SetPropertyValue<AdditionalFieldsLookup2>("AdditionalFieldsLookup2", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup3 AdditionalFieldsLookup3
        {
            get { return (AdditionalFieldsLookup3)GetPropertyValue("AdditionalFieldsLookup3"); }
            set { SetPropertyValue<AdditionalFieldsLookup3>("AdditionalFieldsLookup3", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup4 AdditionalFieldsLookup4
        {
            get { return (AdditionalFieldsLookup4)GetPropertyValue("AdditionalFieldsLookup4"); }
            set { SetPropertyValue<AdditionalFieldsLookup4>("AdditionalFieldsLookup4", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup5 AdditionalFieldsLookup5
        {
            // Same pattern as AdditionalFieldsLookup1. Only the class and key name change from
            // slot to slot, so both must be updated together when a slot is copied.
            get { return (AdditionalFieldsLookup5)GetPropertyValue("AdditionalFieldsLookup5"); }
            set { SetPropertyValue<AdditionalFieldsLookup5>("AdditionalFieldsLookup5", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup6 AdditionalFieldsLookup6
        {
            get { return (AdditionalFieldsLookup6)GetPropertyValue("AdditionalFieldsLookup6"); }
            set { SetPropertyValue<AdditionalFieldsLookup6>("AdditionalFieldsLookup6", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup7 AdditionalFieldsLookup7
        {
            get { return (AdditionalFieldsLookup7)GetPropertyValue("AdditionalFieldsLookup7"); }
            set { SetPropertyValue<AdditionalFieldsLookup7>("AdditionalFieldsLookup7", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup8 AdditionalFieldsLookup8
        {
            get { return (AdditionalFieldsLookup8)GetPropertyValue("AdditionalFieldsLookup8"); }
            set { SetPropertyValue<AdditionalFieldsLookup8>("AdditionalFieldsLookup8", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup9 AdditionalFieldsLookup9
        {
            get { return (AdditionalFieldsLookup9)GetPropertyValue("AdditionalFieldsLookup9"); }
            set { SetPropertyValue<AdditionalFieldsLookup9>("AdditionalFieldsLookup9", value); }
        }

        /// <summary>
        /// The lookup type name equals the property name. Inside the cast and the generic argument,
        /// AdditionalFieldsLookup10 refers to the class, while the string key refers to this
        /// property.
        /// </summary>
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup10 AdditionalFieldsLookup10
        {
            get { return (AdditionalFieldsLookup10)GetPropertyValue("AdditionalFieldsLookup10"); }
            set { SetPropertyValue<AdditionalFieldsLookup10>("AdditionalFieldsLookup10", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup11 AdditionalFieldsLookup11
        {
            get { return (AdditionalFieldsLookup11)GetPropertyValue("AdditionalFieldsLookup11"); }
            set { SetPropertyValue<AdditionalFieldsLookup11>("AdditionalFieldsLookup11", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup12 AdditionalFieldsLookup12
        {
            get { return (AdditionalFieldsLookup12)GetPropertyValue("AdditionalFieldsLookup12"); }
            set { SetPropertyValue<AdditionalFieldsLookup12>("AdditionalFieldsLookup12", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup13 AdditionalFieldsLookup13
        {
            get { return (AdditionalFieldsLookup13)GetPropertyValue("AdditionalFieldsLookup13"); }
            set { SetPropertyValue<AdditionalFieldsLookup13>("AdditionalFieldsLookup13", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup14 AdditionalFieldsLookup14
        {
            get { return (AdditionalFieldsLookup14)GetPropertyValue("AdditionalFieldsLookup14"); }
            set { SetPropertyValue<AdditionalFieldsLookup14>("AdditionalFieldsLookup14", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup15 AdditionalFieldsLookup15
        {
            get { return (AdditionalFieldsLookup15)GetPropertyValue("AdditionalFieldsLookup15"); }
            // Like every lookup slot, this reference carries no Aggregated attribute. Deleting
            // this object leaves the referenced AdditionalFieldsLookup15 record in place.
            set { SetPropertyValue<AdditionalFieldsLookup15>("AdditionalFieldsLookup15", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup16 AdditionalFieldsLookup16
        {
            get { return (AdditionalFieldsLookup16)GetPropertyValue("AdditionalFieldsLookup16"); }
            set { SetPropertyValue<AdditionalFieldsLookup16>("AdditionalFieldsLookup16", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup17 AdditionalFieldsLookup17
        {
            get { return (AdditionalFieldsLookup17)GetPropertyValue("AdditionalFieldsLookup17"); }
            set { SetPropertyValue<AdditionalFieldsLookup17>("AdditionalFieldsLookup17", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup18 AdditionalFieldsLookup18
        {
            get { return (AdditionalFieldsLookup18)GetPropertyValue("AdditionalFieldsLookup18"); }
            set { SetPropertyValue<AdditionalFieldsLookup18>("AdditionalFieldsLookup18", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup19 AdditionalFieldsLookup19
        {
            get { return (AdditionalFieldsLookup19)GetPropertyValue("AdditionalFieldsLookup19"); }
            set { SetPropertyValue<AdditionalFieldsLookup19>("AdditionalFieldsLookup19", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup20 AdditionalFieldsLookup20
        {
            get { return (AdditionalFieldsLookup20)GetPropertyValue("AdditionalFieldsLookup20"); }
            // Unlike the lookups, the phone and address further down are Aggregated, so this
            // distinction decides what gets deleted with the owner.
            set { SetPropertyValue<AdditionalFieldsLookup20>("AdditionalFieldsLookup20", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup21 AdditionalFieldsLookup21
        {
            get { return (AdditionalFieldsLookup21)GetPropertyValue("AdditionalFieldsLookup21"); }
            set { SetPropertyValue<AdditionalFieldsLookup21>("AdditionalFieldsLookup21", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public AdditionalFieldsLookup22 AdditionalFieldsLookup22
        {
            get { return (AdditionalFieldsLookup22)GetPropertyValue("AdditionalFieldsLookup22"); }
            // Last lookup slot. Adding a twenty-third needs a new lookup class as well as a new
            // property.
            set { SetPropertyValue<AdditionalFieldsLookup22>("AdditionalFieldsLookup22", value); }
        }

        #endregion

        /// <summary>
        /// The "n2" display format and edit mask show and edit the value with two decimal places
        /// and group separators; for example, 1234.5 displays as 1,234.50 in an en-US culture.
        /// These settings only affect the UI. A value set from code with more decimals is passed to
        /// the store as given.
        /// </summary>
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [ModelDefault("DisplayFormat", "n2"), ModelDefault("EditMask", "n2")]
        public decimal AdditionalDecimal1
        {
            // Convert.ToDecimal(null) returns 0, so an unset decimal reads as 0m, the same as an
            // explicit zero.
            get { return Convert.ToDecimal(GetPropertyValue("AdditionalDecimal1")); }
            set { SetPropertyValue<decimal>("AdditionalDecimal1", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [ModelDefault("DisplayFormat", "n2"), ModelDefault("EditMask", "n2")]
        public decimal AdditionalDecimal2
        {
            get { return Convert.ToDecimal(GetPropertyValue("AdditionalDecimal2")); }
            set { SetPropertyValue<decimal>("AdditionalDecimal2", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [ModelDefault("DisplayFormat", "n2"), ModelDefault("EditMask", "n2")]
        public decimal AdditionalDecimal3
        {
            get { return Convert.ToDecimal(GetPropertyValue("AdditionalDecimal3")); }
            // Same two-decimal UI format as AdditionalDecimal1.
            set { SetPropertyValue<decimal>("AdditionalDecimal3", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [ModelDefault("DisplayFormat", "n2"), ModelDefault("EditMask", "n2")]
        public decimal AdditionalDecimal4
        {
            get { return Convert.ToDecimal(GetPropertyValue("AdditionalDecimal4")); }
            set { SetPropertyValue<decimal>("AdditionalDecimal4", value); }
        }

        /// <summary>
        /// No display format is set, so XAF uses its default integer format. Convert.ToInt32(null)
        /// returns 0, so unset and zero cannot be told apart.
        /// </summary>
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public int AdditionalInteger1
        {
            get { return Convert.ToInt32(GetPropertyValue("AdditionalInteger1")); }
            set { SetPropertyValue<int>("AdditionalInteger1", value); }
        }


        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public int AdditionalInteger2
        {
            // SetPropertyValue uses the int overload, so the stored value is an Int32 and the
            // getter's conversion is a plain unboxing in the normal case.
            get { return Convert.ToInt32(GetPropertyValue("AdditionalInteger2")); }
            set { SetPropertyValue<int>("AdditionalInteger2", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public int AdditionalInteger3
        {
            get { return Convert.ToInt32(GetPropertyValue("AdditionalInteger3")); }
            set { SetPropertyValue<int>("AdditionalInteger3", value); }
        }


        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public int AdditionalInteger4
        {
            // Last integer slot. It has the same zero default as the others.
            get { return Convert.ToInt32(GetPropertyValue("AdditionalInteger4")); }
            set { SetPropertyValue<int>("AdditionalInteger4", value); }
        }

        /// <summary>
        /// The time slots are full DateTime values; only the UI formats differ. The display pattern
        /// "h:mm tt" shows 14:05 as 2:05 PM, while the "hh:mm tt" mask makes the editor take a
        /// two-digit hour, so the same time is entered as 02:05 PM. The date part is still stored.
        /// </summary>
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [ModelDefault("DisplayFormat", "{0: h:mm tt}"), ModelDefault("EditMask", "hh:mm tt")]
        public DateTime AdditionalTime1
        {
            // Same null-to-MinValue conversion as the date-time slots. An unset time reads as
            // midnight of DateTime.MinValue and would display as 12:00 AM.
            get { return Convert.ToDateTime(GetPropertyValue("AdditionalTime1")); }
            set { SetPropertyValue<DateTime>("AdditionalTime1", value); }
        }

        /// <summary>
        /// This slot omits VisibleInDetailView(false), so unlike every other slot in the class it
        /// stays visible in detail views while remaining hidden from list and lookup views.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        [ModelDefault("DisplayFormat", "{0: h:mm tt}"), ModelDefault("EditMask", "hh:mm tt")]
        public DateTime AdditionalTime2
        {
            get { return Convert.ToDateTime(GetPropertyValue("AdditionalTime2")); }
            set { SetPropertyValue<DateTime>("AdditionalTime2", value); }
        }

        /// <summary>
        /// Size(-1) tells XPO the column has unlimited length, for example nvarchar(max) on SQL
        /// Server. Text longer than the 100-character default of the short-string slots fits here.
        /// </summary>
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString1
        {
            // As with the short strings, an unset value is null, not an empty string.
            get { return (string)GetPropertyValue("AdditionalLongString1"); }
            set { SetPropertyValue<string>("AdditionalLongString1", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString2
        {
            get { return (string)GetPropertyValue("AdditionalLongString2"); }
            set { SetPropertyValue<string>("AdditionalLongString2", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString3
        {
            get { return (string)GetPropertyValue("AdditionalLongString3"); }
            set { SetPropertyValue<string>("AdditionalLongString3", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString4
        {
            get { return (string)GetPropertyValue("AdditionalLongString4"); }
            set { SetPropertyValue<string>("AdditionalLongString4", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString5
        {
            // Same unlimited-length mapping as AdditionalLongString1. Unlimited columns may be
            // restricted by some databases in sorting or indexing, so filtering or grouping on
            // them can behave differently from the short-string slots.
            get { return (string)GetPropertyValue("AdditionalLongString5"); }
            set { SetPropertyValue<string>("AdditionalLongString5", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString6
        {
            get { return (string)GetPropertyValue("AdditionalLongString6"); }
            set { SetPropertyValue<string>("AdditionalLongString6", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString7
        {
            get { return (string)GetPropertyValue("AdditionalLongString7"); }
            set { SetPropertyValue<string>("AdditionalLongString7", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString8
        {
            get { return (string)GetPropertyValue("AdditionalLongString8"); }
            set { SetPropertyValue<string>("AdditionalLongString8", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString9
        {
            get { return (string)GetPropertyValue("AdditionalLongString9"); }
            set { SetPropertyValue<string>("AdditionalLongString9", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString10
        {
            get { return (string)GetPropertyValue("AdditionalLongString10"); }
            // Same pattern as the other long strings; only the number changes.
            set { SetPropertyValue<string>("AdditionalLongString10", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString11
        {
            get { return (string)GetPropertyValue("AdditionalLongString11"); }
            set { SetPropertyValue<string>("AdditionalLongString11", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString12
        {
            get { return (string)GetPropertyValue("AdditionalLongString12"); }
            set { SetPropertyValue<string>("AdditionalLongString12", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString13
        {
            get { return (string)GetPropertyValue("AdditionalLongString13"); }
            set { SetPropertyValue<string>("AdditionalLongString13", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString14
        {
            get { return (string)GetPropertyValue("AdditionalLongString14"); }
            set { SetPropertyValue<string>("AdditionalLongString14", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString15
        {
            get { return (string)GetPropertyValue("AdditionalLongString15"); }
            // Each long-string slot is an independent column. Nothing here validates, trims or
            // limits the text before it is stored.
            set { SetPropertyValue<string>("AdditionalLongString15", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString16
        {
            get { return (string)GetPropertyValue("AdditionalLongString16"); }
            set { SetPropertyValue<string>("AdditionalLongString16", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString17
        {
            get { return (string)GetPropertyValue("AdditionalLongString17"); }
            set { SetPropertyValue<string>("AdditionalLongString17", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString18
        {
            get { return (string)GetPropertyValue("AdditionalLongString18"); }
            set { SetPropertyValue<string>("AdditionalLongString18", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString19
        {
            get { return (string)GetPropertyValue("AdditionalLongString19"); }
            set { SetPropertyValue<string>("AdditionalLongString19", value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Size(-1)]
        public string AdditionalLongString20
        {
            get { return (string)GetPropertyValue("AdditionalLongString20"); }
            // Last long-string slot. A new one needs its own Size(-1) attribute, or XPO falls back
            // to the 100-character default.
            set { SetPropertyValue<string>("AdditionalLongString20", value); }
        }


        /// <summary>
        /// Aggregated makes the phone part of this object: XPO deletes it when this object is
        /// deleted, and XAF edits it in place instead of picking it from existing phones.
        /// ExpandObjectMembers.Never keeps XAF from flattening the phone's own properties into this
        /// object's views.
        /// </summary>
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [ExpandObjectMembers(ExpandObjectMembers.Never)]
        [Aggregated()]
        public GenericPhone AdditionalPhone
        {
            get
            {
                // The generic GetPropertyValue returns the value already typed as GenericPhone,
                // which is equivalent to the cast used by the lookup getters. An unset phone
                // returns null.
                return GetPropertyValue<GenericPhone>("AdditionalPhone");
            }
            // Replacing the phone only swaps the reference. Whether the previous aggregated
            // GenericPhone is also deleted is left to XPO's aggregation handling and the
            // surrounding code, not to this setter.
            set { SetPropertyValue<GenericPhone>("AdditionalPhone", value); }
        }

        /// <summary>
        /// The address is aggregated and not expanded, the same as AdditionalPhone. Each
        /// AdditionalFields record owns at most one GenericAddress through this slot.
        /// </summary>
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [ExpandObjectMembers(ExpandObjectMembers.Never)]
        [Aggregated()]
        public GenericAddress AdditionalAddress
        {
            get
            {
                // Returns null until an address is assigned. Callers that read address fields must
                // create and assign a GenericAddress first.
                return GetPropertyValue<GenericAddress>("AdditionalAddress");
            }
            set
            {
                // Assigning routes through SetPropertyValue so the change is tracked and the
                // reference column is updated on commit. Assign an address loaded in this object's
                // own session.
                SetPropertyValue<GenericAddress>("AdditionalAddress", value);
            }
        }


        /// <summary>
        /// The association name links this collection to the reference member of
        /// AdditionalFieldsInfo that carries the same "AdditionalFields-Info" name. The string must
        /// match on both ends, or XPO cannot pair them. Aggregated makes the Info records owned by
        /// this object, so they are deleted along with it.
        /// </summary>
        [Association("AdditionalFields-Info", typeof(AdditionalFieldsInfo))]
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        [Aggregated()]
        public XPCollection<AdditionalFieldsInfo> Info
        {
            // GetCollection creates the collection on first access and returns that same instance
            // afterwards. It is read-only, so items are added or removed through the collection,
            // and adding an item sets its back reference to this object.
            get { return GetCollection<AdditionalFieldsInfo>("Info"); }
        }

    }
}
