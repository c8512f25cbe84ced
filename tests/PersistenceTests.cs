/*
 * Exercises XPO persistence through XAF object spaces: visibility across object spaces, commit
 * cancellation, two-way associations with aggregated deletion, nested object spaces, rollback and
 * soft delete, and a file-backed store. Team counts AfterConstruction calls in a static counter,
 * counts saves and refuses to save under the name "bad". It owns its Players through an aggregated
 * one-to-many association and shares Tags through a many-to-many one. Each test creates its own
 * provider through Provider, so tests do not share stored data.
 */
using System;
using System.IO;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using Xunit;

namespace Tests.Persistence
{
    public class Team : BaseObject
    {
        public Team(Session session) : base(session) { }
        /// <summary>
        /// Static and shared across every test, so tests compare it before and after a step instead
        /// of checking a fixed value.
        /// </summary>
        public static int Constructed;
        /// <summary>
        /// Runs for newly created objects, setting the counter and the default name "new"; the
        /// first test shows that loading a stored team does not run it.
        /// </summary>
        public override void AfterConstruction() { base.AfterConstruction(); Constructed++; Name = "new"; }
        string name;
        public string Name { get => name; set => SetPropertyValue("Name", ref name, value); }
        public int Saves;
        /// <summary>
        /// Throwing here aborts the commit, and the exception reaches CommitChanges, as the second
        /// test shows.
        /// </summary>
        protected override void OnSaving() { base.OnSaving(); Saves++; if (Name == "bad") throw new InvalidOperationException("refused"); }
        /// <summary>
        /// Aggregated makes a team's players part of it, so deleting the team deletes them too.
        /// </summary>
        [Association("Team-Players"), Aggregated]
        public XPCollection<Player> Players => GetCollection<Player>("Players");
        [Association("Teams-Tags")]
        public XPCollection<Tag> Tags => GetCollection<Tag>("Tags");
    }

    public class Player : BaseObject
    {
        public Player(Session session) : base(session) { }
        Team team;
        [Association("Team-Players")]
        public Team Team { get => team; set => SetPropertyValue("Team", ref team, value); }
        public string Nick { get => GetPropertyValue<string>("Nick"); set => SetPropertyValue("Nick", value); }
    }

    public class Tag : BaseObject
    {
        public Tag(Session session) : base(session) { }
        public string Label { get => GetPropertyValue<string>("Label"); set => SetPropertyValue("Label", value); }
        [Association("Teams-Tags")]
        public XPCollection<Team> Teams => GetCollection<Team>("Teams");
    }

    public class PersistenceTests
    {
        /// <summary>
        /// With a file, the in-memory store is backed by that file, so a second provider on the
        /// same file reads what the first stored.
        /// </summary>
        static XPObjectSpaceProvider Provider(string file = null) =>
            new XPObjectSpaceProvider(file == null ? null : "XpoProvider=InMemoryDataStore;Data Source=" + file);

        [Fact]
        public void CommitIsSeenByOtherSpacesAndLoadingSkipsAfterConstruction()
        {
            var provider = Provider();
            var os = provider.CreateObjectSpace();
            var team = os.CreateObject<Team>();
            team.Name = "A";
            // Uncommitted changes in one object space are not visible to a query from another.
            Assert.Null(provider.CreateObjectSpace().FindObject<Team>(new BinaryOperator("Name", "A")));
            os.CommitChanges();
            // Snapshot taken after the commit so that only the load below could change the
            // counter.
            int constructed = Team.Constructed;
            var other = provider.CreateObjectSpace();
            var loaded = other.FindObject<Team>(new BinaryOperator("Name", "A"));
            Assert.Equal(team.Oid, loaded.Oid);
            // Each object space holds its own instance of the same stored row.
            Assert.NotSame(team, loaded);
            Assert.Equal(constructed, Team.Constructed);
            Assert.False(other.IsNewObject(loaded));
            team.Name = "B";
            os.CommitChanges();
            // After the rename is committed, a query in the other space finds the row by its new
            // name and returns the instance that space already holds.
            Assert.Same(loaded, other.FindObject<Team>(new BinaryOperator("Name", "B")));
        }

        [Fact]
        public void OnSavingCanCancelTheCommit()
        {
            var provider = Provider();
            var os = provider.CreateObjectSpace();
            os.CreateObject<Team>().Name = "bad";
            Assert.Throws<InvalidOperationException>(() => os.CommitChanges());
            // Nothing was stored because the exception aborted the commit.
            Assert.Empty(provider.CreateObjectSpace().GetObjects<Team>());
        }

        [Fact]
        public void AssociationsStayInStepBothWaysAndAggregatedChildrenAreDeleted()
        {
            var provider = Provider();
            var os = provider.CreateObjectSpace();
            var team = os.CreateObject<Team>();
            var player = os.CreateObject<Player>();
            Assert.Empty(team.Players);
            // Setting the reference adds the player to the team's collection, and the asserts
            // below show it works the other way too: adding sets the reference and removing clears
            // it.
            player.Team = team;
            Assert.Contains(player, team.Players);
            var second = os.CreateObject<Player>();
            team.Players.Add(second);
            Assert.Same(team, second.Team);
            team.Players.Remove(player);
            Assert.Null(player.Team);
            var tag = os.CreateObject<Tag>();
            Assert.Empty(tag.Teams);
            team.Tags.Add(tag);
            Assert.Contains(team, tag.Teams);
            os.CommitChanges();

            var fresh = provider.CreateObjectSpace();
            var loadedTag = fresh.GetObjectByKey<Tag>(tag.Oid);
            Assert.Equal(team.Oid, loadedTag.Teams.Single().Oid);
            var loadedTeam = loadedTag.Teams.Single();
            Assert.Equal(second.Oid, loadedTeam.Players.Single().Oid);
            loadedTeam.Delete();
            fresh.CommitChanges();
            // The first player left the team before the commit, so only the second one remained
            // aggregated and is deleted with it.
            Assert.Null(provider.CreateObjectSpace().GetObjectByKey<Player>(second.Oid));
        }

        [Fact]
        public void NestedSpaceCommitsIntoItsParentOnly()
        {
            var provider = Provider();
            var parent = provider.CreateObjectSpace();
            var team = parent.CreateObject<Team>();
            var nested = parent.CreateNestedObjectSpace();
            var inner = nested.GetObject(team);
            inner.Name = "renamed";
            var player = nested.CreateObject<Player>();
            player.Team = inner;
            // Committing the nested space writes into the parent's objects only; the store still
            // has no players until the parent commits.
            nested.CommitChanges();
            Assert.Equal("renamed", team.Name);
            Assert.Single(team.Players);
            Assert.Empty(provider.CreateObjectSpace().GetObjects<Player>());
            parent.CommitChanges();
            Assert.Single(provider.CreateObjectSpace().GetObjects<Player>());
        }

        [Fact]
        public void RollbackRestoresStoredValuesAndDeletedObjectsCanBeRevived()
        {
            var provider = Provider();
            var os = provider.CreateObjectSpace();
            var team = os.CreateObject<Team>();
            team.Name = "kept";
            os.CommitChanges();
            team.Name = "changed";
            // Rollback restores the last committed value, "kept".
            os.Rollback();
            Assert.Equal("kept", team.Name);
            // Deleting marks the row through GCRecord instead of removing it.
            team.Delete();
            os.CommitChanges();
            var session = ((XPObjectSpace)provider.CreateObjectSpace()).Session;
            Assert.Null(session.FindObject<Team>(new BinaryOperator("Name", "kept")));
            // Passing true includes deleted rows, so the marked team is found; clearing GCRecord
            // and committing makes it visible again.
            var deleted = session.FindObject<Team>(new BinaryOperator("Name", "kept"), true);
            deleted.SetMemberValue("GCRecord", null);
            session.CommitChanges();
            Assert.NotNull(provider.CreateObjectSpace().FindObject<Team>(new BinaryOperator("Name", "kept")));
        }

        [Fact]
        public void TheStoreFileKeepsDataAcrossStarts()
        {
            // A unique file name per run; the finally block deletes it.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                var os = Provider(file).CreateObjectSpace();
                var player = os.CreateObject<Player>();
                player.Nick = "x";
                player.Team = os.CreateObject<Team>();
                os.CommitChanges();
                // A new provider on the same file, so the data must have been written there.
                var again = Provider(file).CreateObjectSpace().GetObjectByKey<Player>(player.Oid);
                Assert.Equal("x", again.Nick);
                Assert.Equal(player.Team.Oid, again.Team.Oid);
            }
            finally { File.Delete(file); }
        }
    }
}
