/*
 * Checks how attribute-declared validation rules behave on XPO objects: required fields with
 * target criteria and contexts, uniqueness across the store and the object space, rules from bool
 * properties and criteria with their result types, and cloning. Item, Sheet, Line and Document
 * exist only for these tests, and their attributes are the rules under test. Each test gets an
 * object space from an XPObjectSpaceProvider made with a null connection string, and Broken runs
 * the whole rule set on one object in one context, turning a ValidationException into its message
 * and success into null.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using Xunit;

namespace Tests.Validation
{
    /// <summary>
    /// Item's path rule tests Origin = 0, which is File, so reordering these members changes that
    /// rule.
    /// </summary>
    public enum Origin { File, Database }

    public class Item : BaseObject
    {
        public Item(Session session) : base(session) { }
        string code, path, archiveReason, note;
        Origin origin;
        int quantity;
        /// <summary>
        /// Code must be set and unique among Items; the uniqueness test shows the check covers
        /// stored and unsaved objects alike.
        /// </summary>
        [RuleRequiredField, RuleUniqueValue]
        public string Code { get => code; set => SetPropertyValue("Code", ref code, value); }
        public Origin Origin { get => origin; set => SetPropertyValue("Origin", ref origin, value); }
        /// <summary>
        /// Required on save only where the criteria match, that is for File items; a Path of spaces
        /// still counts as empty.
        /// </summary>
        [RuleRequiredField("Item_Path", DefaultContexts.Save, TargetCriteria = "Origin = 0")]
        public string Path { get => path; set => SetPropertyValue("Path", ref path, value); }
        /// <summary>
        /// Checked only in the Archive and Purge contexts, never on a plain save.
        /// </summary>
        [RuleRequiredField("Item_ArchiveReason", "Archive;Purge")]
        public string ArchiveReason { get => archiveReason; set => SetPropertyValue("ArchiveReason", ref archiveReason, value); }
        public int Quantity { get => quantity; set => SetPropertyValue("Quantity", ref quantity, value); }
        public string Note { get => note; set => SetPropertyValue("Note", ref note, value); }
        /// <summary>
        /// A false value is an error on save, and UsedProperties ties the message to Quantity.
        /// </summary>
        [RuleFromBoolProperty("Item_Quantity", DefaultContexts.Save, "Quantity must not be negative", UsedProperties = "Quantity")]
        bool QuantityValid => Quantity >= 0;
        /// <summary>
        /// Only a warning: a missing Note is reported but does not make ValidateAll throw.
        /// </summary>
        [NonPersistent, RuleFromBoolProperty("Item_Note", DefaultContexts.Save, CustomMessageTemplate = "A note helps", ResultType = ValidationResultType.Warning)]
        public bool HasNote => Note != null;
    }

    /// <summary>
    /// The first rule is an error; the second is only Information, so 5000 minutes still passes.
    /// </summary>
    [RuleCriteria("Minutes > 0", CustomMessageTemplate = "Minutes must be positive", UsedProperties = "Minutes")]
    [RuleCriteria("Minutes < 1000", CustomMessageTemplate = "That is long", ResultType = ValidationResultType.Information)]
    public class Sheet : BaseObject
    {
        public Sheet(Session session) : base(session) { }
        int minutes;
        DateTime day;
        public int Minutes { get => minutes; set => SetPropertyValue("Minutes", ref minutes, value); }
        /// <summary>
        /// An unset Day keeps the DateTime default, which counts as empty for this rule.
        /// </summary>
        [RuleRequiredField("Sheet_Day", DefaultContexts.Save)]
        public DateTime Day { get => day; set => SetPropertyValue("Day", ref day, value); }
        /// <summary>
        /// The criteria rule is checked on each Line in the collection, and the required rule fails
        /// while the collection is empty.
        /// </summary>
        [RuleCriteria("Sheet_Lines", DefaultContexts.Save, "Valid = true"), RuleRequiredField("Sheet_Lines_Required", DefaultContexts.Save)]
        [Association("Sheet-Lines"), Aggregated]
        public XPCollection<Line> Lines => GetCollection<Line>("Lines");
    }

    public class Line : BaseObject
    {
        public Line(Session session) : base(session) { }
        Sheet sheet;
        string answer;
        [Association("Sheet-Lines")]
        public Sheet Sheet { get => sheet; set => SetPropertyValue("Sheet", ref sheet, value); }
        public string Answer { get => answer; set => SetPropertyValue("Answer", ref answer, value); }
        /// <summary>
        /// Not stored; read by the sheet's per-line criteria rule.
        /// </summary>
        [NonPersistent]
        public bool Valid => !string.IsNullOrEmpty(Answer);
    }

    public class Document : BaseObject
    {
        public Document(Session session) : base(session) { }
        string title, globalId;
        Item item;
        public string Title { get => title; set => SetPropertyValue("Title", ref title, value); }
        /// <summary>
        /// Cloner leaves this member uncopied.
        /// </summary>
        [NonCloneable]
        public string GlobalId { get => globalId; set => SetPropertyValue("GlobalId", ref globalId, value); }
        public Item Item { get => item; set => SetPropertyValue("Item", ref item, value); }
    }

    public class ValidationTests
    {
        /// <summary>
        /// Without a provider each call gets a new provider and so its own store; passing one
        /// provider lets several spaces share a store.
        /// </summary>
        static IObjectSpace NewSpace(XPObjectSpaceProvider provider = null) => (provider ?? new XPObjectSpaceProvider((string)null)).CreateObjectSpace();

        /// <summary>
        /// Returns null when no error rule breaks, otherwise the exception's message listing the
        /// broken rules; warnings and information never throw.
        /// </summary>
        static string Broken(IObjectSpace os, object target, string context = DefaultContexts.Save)
        {
            try { Validator.RuleSet.ValidateAll(os, new[] { target }, context); return null; }
            catch (ValidationException e) { return e.Message; }
        }

        [Fact]
        public void RequiredFieldsHonourTargetCriteriaAndContexts()
        {
            var os = NewSpace();
            var item = os.CreateObject<Item>();
            item.Code = "A";
            item.Origin = Origin.Database;
            Assert.Null(Broken(os, item)); // Path not required for Database; ArchiveReason belongs to other contexts; the warning does not block

            item.Origin = Origin.File;
            Assert.Contains("Item.Path", Broken(os, item));
            item.Path = "   ";
            Assert.Contains("Item_Path", Broken(os, item));
            item.Path = @"C:\data";
            item.Code = "";
            var message = Broken(os, item);
            Assert.Contains("Item.Code must not be empty", message);
            Assert.DoesNotContain("Item.Path", message);
            item.Code = "A";

            // In the Purge context only rules for that context run, so the missing ArchiveReason
            // breaks while the save-only Quantity rule is absent.
            message = Broken(os, item, "Purge");
            Assert.Contains("Item_ArchiveReason", message);
            Assert.DoesNotContain("Quantity", message);

            var sheet = os.CreateObject<Sheet>();
            sheet.Minutes = 5;
            message = Broken(os, sheet);
            Assert.Contains("Sheet_Day", message);
            Assert.Contains("Sheet_Lines_Required", message);
            sheet.Day = DateTime.Today;
            // One answered line satisfies both the required rule and the per-line criteria rule.
            sheet.Lines.Add(os.CreateObject<Line>());
            sheet.Lines[0].Answer = "yes";
            Assert.Null(Broken(os, sheet));
        }

        [Fact]
        public void UniqueValueLooksAtTheStoreAndTheObjectSpaceButNotAtDeletedObjects()
        {
            // One shared provider lets the second object space find the committed X.
            var provider = new XPObjectSpaceProvider((string)null);
            var first = NewSpace(provider);
            var original = first.CreateObject<Item>();
            original.Code = "X";
            original.Origin = Origin.Database;
            first.CommitChanges();

            var os = NewSpace(provider);
            var stored = os.FindObject<Item>(new DevExpress.Data.Filtering.BinaryOperator("Code", "X"));
            Assert.Null(Broken(os, stored)); // the object does not clash with itself

            var copy = os.CreateObject<Item>();
            copy.Origin = Origin.Database;
            copy.Code = "X";
            Assert.Contains("Item.Code must be unique", Broken(os, copy));
            copy.Code = "Y";
            Assert.Null(Broken(os, copy));

            var twin = os.CreateObject<Item>();
            twin.Origin = Origin.Database;
            twin.Code = "Y";
            // Two unsaved Items with the same Code clash with each other even though the store
            // holds no Y.
            Assert.Throws<ValidationException>(() => Validator.RuleSet.ValidateAll(os, new[] { copy, twin }, DefaultContexts.Save));

            // Once the stored X is marked deleted, a new X no longer clashes with it.
            os.Delete(stored);
            twin.Code = "X";
            Assert.Null(Broken(os, twin));
            Assert.Null(Broken(os, stored)); // deleted objects are not validated on save
        }

        [Fact]
        public void BoolPropertyAndCriteriaRulesBlockOnlyAsErrors()
        {
            var os = NewSpace();
            var item = os.CreateObject<Item>();
            item.Code = "Q";
            item.Origin = Origin.Database;
            // -1 breaks the error rule; the missing Note only warns, so its text is absent from
            // the thrown message.
            item.Quantity = -1;
            var message = Broken(os, item);
            Assert.Contains("Quantity must not be negative", message);
            Assert.DoesNotContain("A note helps", message);
            item.Quantity = 3;
            Assert.Null(Broken(os, item));

            var sheet = os.CreateObject<Sheet>();
            sheet.Day = DateTime.Today;
            var line = os.CreateObject<Line>();
            line.Answer = "ok";
            sheet.Lines.Add(line);
            // Minutes left at 0 breaks only the error rule, giving exactly this one-line message.
            Assert.Equal("Data validation error:" + Environment.NewLine + " - Minutes must be positive", Broken(os, sheet));
            sheet.Minutes = 5000; // breaks only the Information rule
            Assert.Null(Broken(os, sheet));

            var unanswered = os.CreateObject<Line>();
            sheet.Lines.Add(unanswered);
            // The unanswered line fails the per-line rule until it gets an answer.
            Assert.Contains("Sheet_Lines", Broken(os, sheet));
            unanswered.Answer = "done";
            Assert.Null(Broken(os, sheet));
        }

        [Fact]
        public void ClonerCopiesPersistentValuesButNotNonCloneableMembersOrTheKey()
        {
            var os = NewSpace();
            var item = os.CreateObject<Item>();
            var source = os.CreateObject<Document>();
            source.Title = "Report";
            source.GlobalId = "G-1";
            source.Item = item;

            // CloneTo makes a new Document in the source's session and copies its persistent
            // values into it.
            var clone = (Document)new Cloner().CloneTo(source, typeof(Document));

            Assert.Same(source.Session, clone.Session);
            Assert.NotEqual(source.Oid, clone.Oid);
            Assert.Equal("Report", clone.Title);
            // The reference is copied as the same Item, not cloned, while GlobalId stays null
            // because it is NonCloneable.
            Assert.Same(item, clone.Item);
            Assert.Null(clone.GlobalId);
            Assert.True(os.IsNewObject(clone));
        }
    }
}
