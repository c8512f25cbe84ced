/*
 * Exercises the DevExpress criteria language through the two Fit helpers and Eval. Each helper
 * parses criteria text, or takes an operator tree that was already built, and runs it with an
 * ExpressionEvaluator against a Person that Ann builds fresh for every fact. The test-object
 * namespace supplies the shapes being evaluated: a Person with a Guid key, a parent link, a friend
 * list and a private field, a Plain with no key, and a custom function Fixed. Fixed is registered
 * in a process-wide registry inside one test only and is unregistered in a finally block. The
 * facts cover precedence, nulls, comparisons across types, placeholders, collection filters,
 * key-based comparison, custom functions and ToString round trips.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using Xunit;

namespace CriteriaTestObjects
{
    /// <summary>
    /// No and Yes have the underlying values 0 and 1, so criteria can compare Pregnant with the
    /// names 'Yes' and 'No' and also with the numbers 1 and 0.
    /// </summary>
    public enum Answer { No, Yes, Other }

    public class Person
    {
        /// <summary>
        /// Each Person gets a fresh Guid key, so two separately built Persons never share an Oid
        /// unless a test copies one, as the key-comparison fact does.
        /// </summary>
        public Guid Oid { get; set; } = Guid.NewGuid();
        public string Name { get; set; }
        public int Age { get; set; }
        public decimal Income { get; set; }
        public Answer Pregnant { get; set; }
        public DateTime? Discharged { get; set; }
        public Person Parent { get; set; }
        /// <summary>
        /// Holds a bare key; the key fact sets it to Parent.Oid and expects a comparison with any
        /// Person carrying that Oid to match.
        /// </summary>
        public Guid ParentOid { get; set; }
        /// <summary>
        /// Left null unless set; the collection facts rely on a null list acting as empty instead
        /// of failing.
        /// </summary>
        public List<Person> Friends { get; set; }
        /// <summary>
        /// Private and never assigned anywhere else; a criterion that names it still reads its
        /// value.
        /// </summary>
        string typeName = "Client";
    }

    /// <summary>
    /// Has no key member, so its instances are compared by reference, and a second Plain with the
    /// same Value does not match.
    /// </summary>
    public class Plain { public int Value { get; set; } }

    /// <summary>
    /// Evaluate returns a fixed DateTime when it gets no operands and otherwise returns the operand
    /// count, so FixedDate(1, 'x') yields 2.
    /// </summary>
    class Fixed : ICustomFunctionOperator
    {
        public string Name => "FixedDate";
        public object Evaluate(params object[] operands) => operands.Length == 0 ? (object)new DateTime(2020, 1, 1) : operands.Length;
        public Type ResultType(params Type[] operands) => typeof(DateTime);
    }
}

namespace CriteriaTests
{
    using CriteriaTestObjects;

    public class CriteriaTests
    {
        /// <summary>
        /// The values fill the ? placeholders of the text in order; the overload below takes an
        /// operator tree that is already built, where null means no criterion.
        /// </summary>
        static bool Fit(string criteria, object obj, params object[] values) => new ExpressionEvaluator(CriteriaOperator.Parse(criteria, values)).Fit(obj);
        static bool Fit(CriteriaOperator criteria, object obj) => new ExpressionEvaluator(criteria).Fit(obj);
        /// <summary>
        /// Returns the raw evaluated value instead of a bool, for checking counts and IsNull
        /// fallbacks.
        /// </summary>
        static object Eval(string criteria, object obj) => new ExpressionEvaluator(CriteriaOperator.Parse(criteria)).Evaluate(obj);

        /// <summary>
        /// Ann is 40; her parent has null Parent and Friends, and her three friends are aged 20, 35
        /// and 50, the last with a null Name; several counts below depend on exactly these values.
        /// </summary>
        static Person Ann() => new Person
        {
            Name = "Ann", Age = 40, Income = 1500.5m, Pregnant = Answer.Yes,
            Parent = new Person { Name = "Bea", Age = 70 },
            Friends = new List<Person> { new Person { Name = "Cy", Age = 20 }, new Person { Name = "Di", Age = 35 }, new Person { Name = null, Age = 50 } },
        };

        [Fact]
        public void LogicBindsOrLoosestThenAndThenNot()
        {
            var p = Ann();
            // And binds tighter than Or, so this reads Age = 1 Or (Age = 40 And Name = 'Ann'),
            // which is true for Ann.
            Assert.True(Fit("Age = 1 Or Age = 40 And Name = 'Ann'", p));
            Assert.False(Fit("(Age = 1 Or Age = 40) And Name = 'Zed'", p));
            Assert.True(Fit("Age = 40 or Age = 1 and Name = 'Zed'", p));   // And before Or
            Assert.False(Fit("Not Age = 1 And Name = 'Zed'", p));           // Not applies to the comparison only
            Assert.True(Fit("Not (Age = 40 And Name = 'Zed')", p));
            // Mixes the symbolic and word spellings (!, &&, ||, ==, <>, !=) with a literal true;
            // all of them must parse to the same operators.
            Assert.True(Fit("!(Age != 40) && (Age == 1 || Name <> 'Zed') AND true", p));
            Assert.False(Fit("1 = 2", p));
            Assert.True(Fit("Age >= 40 AND Age <= 40 AND Age > 39 AND Age < 41", p));
        }

        [Fact]
        public void NullsCompareOnlyWithNullAndBreakOrdering()
        {
            var p = Ann();
            p.Parent.Parent = null;
            // Parent.Parent was cleared above, so every null check here meets a real null link.
            Assert.True(Fit("Discharged is null And [Parent] Is Not Null AND Parent.Parent IS NULL", p));
            Assert.True(Fit("Parent.Parent.Name = null", p));               // null anywhere in a path gives null
            // Equality between null and a non-null value is false, so the inequality is true.
            Assert.True(Fit("Parent.Parent.Name <> 'x'", p));
            Assert.False(Fit("Parent.Parent.Name = 'x'", p));
            // Both orderings are false for a null value, so an Or of two complementary ranges
            // still fails.
            Assert.False(Fit("Parent.Parent.Age < 5 Or Parent.Parent.Age >= 5", p));
            Assert.False(Fit("Discharged >= LocalDateTimeNow()", p));
            Assert.False(Fit("Parent.Parent.Name", p));                      // a null result does not fit
            Assert.Equal("none", Eval("IsNull(Parent.Parent.Name, 'none')", p));
            // IsNull with one argument tests for null, while the two-argument form above returns
            // the fallback value.
            Assert.True(Fit("Iif(Parent.Parent is null, IsNull(Discharged), false)", p));
            // A null criterion fits every object, and blank text parses to null instead of
            // throwing.
            Assert.True(Fit((CriteriaOperator)null, p));
            Assert.Null(CriteriaOperator.Parse("  "));
        }

        [Fact]
        public void ValuesOfDifferentTypesCompareByMeaning()
        {
            var p = Ann();
            // Enum members compare with both their names and their numbers: Yes equals 'Yes' and
            // 1, and 1 > 0.
            Assert.True(Fit("Pregnant = 'Yes' And Pregnant != 'No' And Pregnant = 1 And Pregnant > 0", p));
            // The decimal Income compares with integer, decimal and m-suffixed literals, and the
            // int Age compares with 40.0.
            Assert.True(Fit("Income > 1500 And Income = 1500.5 And Income < 1500.6m And Age = 40.0", p));
            Assert.False(Fit("Name = 'ann'", p));                           // = on strings is case-sensitive
            Assert.True(Fit("Name < 'B' And Name >= 'Ann'", p));
            // Unlike =, Like ignores case, so 'AN%' matches Ann; % stands for any run of
            // characters and _ for exactly one.
            Assert.True(Fit("Name Like 'AN%' And Name like '_nn' And Name Like '%n'", p));
            Assert.False(Fit("Name Like 'nn%'", p));
            Assert.True(Fit("typeName = 'Client'", p));                     // private fields are reached
            Assert.True(Fit(new BinaryOperator("Pregnant", Answer.Yes), p));
            Assert.True(Fit(new BinaryOperator("Name", "A%", BinaryOperatorType.Like), p));
            // A long operand is compared by value with the int Age.
            Assert.True(Fit(new BinaryOperator("Age", 30L, BinaryOperatorType.Greater), p));
        }

        [Fact]
        public void QuestionMarksTakeTheValuesInOrder()
        {
            var p = Ann();
            Assert.True(Fit("Name = ? And Age = ? And Parent = ?", p, "Ann", 40, p.Parent));
            Assert.True(Fit("Discharged = ?", p, null));
            // Two single quotes inside a literal become one quote in the parsed value.
            Assert.Equal("it's", ((OperandValue)((BinaryOperator)CriteriaOperator.Parse("Name = 'it''s'")).RightOperand).Value);
            // Passing fewer values than there are placeholders, or leaving a stray trailing token,
            // makes Parse throw FormatException.
            Assert.Throws<FormatException>(() => CriteriaOperator.Parse("Name = ? And Age = ?", "Ann"));
            Assert.Throws<FormatException>(() => CriteriaOperator.Parse("Name = 'Ann' Age"));
        }

        [Fact]
        public void CollectionsFilterAndCount()
        {
            var p = Ann();
            // A filtered collection used as a condition fits when at least one element matches:
            // the friends aged 35 and 50 are over 30, and no friend is over 60.
            Assert.True(Fit("Friends[Age > 30]", p));
            Assert.False(Fit("Friends[Age > 60]", p));
            // Count() and the plain Count property agree on the list of three friends.
            Assert.True(Fit("Friends[Age > 30].Count() = 2 And Friends.Count() = 3 And Friends.Count = 3", p));
            Assert.True(Fit("[Friends][[Name] Is Not Null].Count() > 1", p));
            Assert.True(Fit("Friends[Parent is null And Name Like 'D%'].Count() = 1", p));
            // The parent's Friends list is null; it has no element that matches, and its count
            // evaluates to zero.
            Assert.False(Fit("Parent.Friends[Age > 0]", p));                 // null collection: no element
            Assert.Equal(0, Eval("Parent.Friends.Count()", p));
            Assert.True(Fit(new ContainsOperator("Friends", new BinaryOperator("Name", "Di")), p));
            // When evaluated against the list itself, both Count and Count() return the list's
            // size.
            Assert.Equal(3, new ExpressionEvaluator(CriteriaOperator.Parse("Count")).Evaluate(p.Friends));
            Assert.Equal(3, new ExpressionEvaluator(CriteriaOperator.Parse("Count()")).Evaluate((object)p.Friends));

            // Callers append to Operands through a List cast; null operands are dropped; an empty group fits all.
            var group = new GroupOperator(GroupOperatorType.And, CriteriaOperator.Parse(""), new BinaryOperator("Age", 40));
            ((List<CriteriaOperator>)group.Operands).Add(new NullOperator("Discharged"));
            Assert.Equal(2, group.Operands.Count);
            Assert.True(Fit(group, p));
            Assert.True(Fit(new GroupOperator(GroupOperatorType.Or), p));
            var list = new List<CriteriaOperator> { new BinaryOperator("Age", 1), new NullOperator("Discharged") };
            // Age = 1 fails but Discharged is null holds, so the Or group built from the list
            // fits.
            Assert.True(Fit(new GroupOperator(GroupOperatorType.Or, list), p));
        }

        [Fact]
        public void PersistentObjectsCompareByKey()
        {
            var p = Ann();
            // This Person shares only the Oid with the real parent, so the matches below depend on
            // comparing keys, not references.
            var sameParentElsewhere = new Person { Oid = p.Parent.Oid };
            p.ParentOid = p.Parent.Oid;
            Assert.True(Fit(new BinaryOperator("Parent", p.Parent.Oid), p));
            Assert.True(Fit(new BinaryOperator("Parent", sameParentElsewhere), p));
            Assert.True(Fit(new BinaryOperator("ParentOid", sameParentElsewhere), p));
            // A Guid key also matches its string form, and the Oid check below shows the
            // upper-case form matches too.
            Assert.True(Fit(new BinaryOperator("Parent.Oid", p.Parent.Oid.ToString()), p));
            // A new Person has a fresh Oid, so it does not match the parent.
            Assert.False(Fit(new BinaryOperator("Parent", new Person()), p));
            Assert.True(Fit(new BinaryOperator("Oid", p.Oid.ToString().ToUpper()), p));
            Assert.True(Fit(new InOperator("Parent", new[] { new Person(), sameParentElsewhere }), p));
            // An empty In list fits nothing.
            Assert.False(Fit(new InOperator("Parent", new Person[0]), p));
            // Placeholders inside In take the values in order; the random Guid fails but the
            // parent's Oid matches.
            Assert.True(Fit("Parent In (?, ?) And Age In (1, 40)", p, Guid.NewGuid(), p.Parent.Oid));
            // Objects without a key compare as themselves.
            var plain = new Plain { Value = 3 };
            Assert.True(Fit(new BinaryOperator("This", plain), plain));
            Assert.False(Fit(new BinaryOperator("This", new Plain { Value = 3 }), plain));
        }

        [Fact]
        public void CustomFunctionsResolveThroughTheRegistryAtEvaluation()
        {
            var p = Ann();
            // Function names match regardless of case, and parsing needs no registration, because
            // the name is only resolved when the evaluator runs.
            var parsed = CriteriaOperator.Parse("fixeddate() = #2020-01-01# And FixedDate(1, 'x') = 2");  // parses before registration
            Assert.Null(CriteriaOperator.GetCustomFunction("FixedDate"));
            // Evaluating a function that is not registered throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => Fit(parsed, p));
            CriteriaOperator.RegisterCustomFunction(new Fixed());
            try
            {
                Assert.IsType<Fixed>(CriteriaOperator.GetCustomFunction("FIXEDDATE"));
                // With Fixed registered, fixeddate() returns its fixed DateTime and FixedDate(1,
                // 'x') returns the operand count 2, so both comparisons hold.
                Assert.True(Fit(parsed, p));
            }
            finally { Assert.True(CriteriaOperator.UnregisterCustomFunction("FixedDate")); }
            // The unregister call in finally returned true and the lookup is empty again, so the
            // registration cannot leak into other facts.
            Assert.Null(CriteriaOperator.GetCustomFunction("FixedDate"));

            // IsNewObject is a static, process-wide delegate, so the old one is saved and restored
            // in finally; here only Ann counts as new.
            var old = ExpressionEvaluator.IsNewObject;
            ExpressionEvaluator.IsNewObject = o => o == p;
            try { Assert.True(Fit("IsNewObject([This]) And Not IsNewObject(Parent)", p)); }
            finally { ExpressionEvaluator.IsNewObject = old; }
        }

        [Fact]
        public void ToStringParsesBackToTheSameCriterion()
        {
            var p = Ann();
            p.Discharged = new DateTime(2021, 3, 4, 5, 6, 7, 890);
            // The extra objects are a name containing a quote with an empty friend list, a person
            // with only a discharge time, and the parent.
            var others = new[] { new Person { Name = "O'Neil", Age = 7, Friends = new List<Person>() }, new Person { Discharged = DateTime.Today }, p.Parent };
            var criteria = new[]
            {
                CriteriaOperator.Parse("Not (Age = 1 Or Age = 40) And Name = 'Ann' || Pregnant = 'Yes'"),
                CriteriaOperator.Parse("Friends[Age > 30 And Name is not null].Count() >= 2 And Friends[Name Like 'C%'] Or Friends.Count = 0"),
                CriteriaOperator.Parse("Iif(Discharged is null, Income > 1.5d, IsNull(Name, 'x') = 'O''Neil') And Count() = 1"),
                CriteriaOperator.Parse("Name = ? And Discharged = ? And Income = ? And Parent = ? And Age = ?", "Ann", p.Discharged, 1500.5m, p.Parent, 40.0),
                new GroupOperator(GroupOperatorType.Or, new BinaryOperator("Pregnant", Answer.Yes), new InOperator("Parent", new[] { p.Parent }),
                    new BinaryOperator("Oid", p.Oid), new NullOperator("Parent"), new ContainsOperator("Friends", null)),
            };
            // The criterion with placeholders, built from decimal, DateTime and object values,
            // fits Ann before any round trip.
            Assert.True(Fit(criteria[3], p));
            foreach (var criterion in criteria)
            {
                // The ToString text must parse back to an operator with identical text, and both
                // operators must give the same Fit result for every object.
                var text = criterion.ToString();
                var back = CriteriaOperator.Parse(text);
                Assert.Equal(text, back.ToString());
                foreach (var obj in others.Concat(new[] { p }))
                    Assert.True(Fit(criterion, obj) == Fit(back, obj), text);
            }
        }
    }
}
