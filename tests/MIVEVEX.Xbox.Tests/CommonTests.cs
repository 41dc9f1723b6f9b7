/*
 * Tests the shared helpers one by one: which signed-in user the repository picks, localized string
 * lookup, the order in which the UI dispatcher runs queued work, JSON round trips, and how Merge
 * treats lists. Each test builds its own repository, serializer or models. The dispatcher test is
 * the only one that waits on another thread.
 */
namespace MIVEVEX.Xbox.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using MIVEVEX.Xbox.Common.Authentication;
    using MIVEVEX.Xbox.Common.Helpers;
    using MIVEVEX.Xbox.Common.Merge;
    using MIVEVEX.Xbox.Common.Resources;
    using MIVEVEX.Xbox.Common.Serialization;
    using MIVEVEX.Xbox.Models;
    using Xunit;

    public class CommonTests
    {
        /// <summary>
        /// Registers the user under its gamertag and returns that same instance, so the tests can
        /// check with Assert.Same which object the repository picks.
        /// </summary>
        private static AuthenticatedUser AddUser(AuthenticatedUserRepository repository, string gamerTag, int playerIndex, bool isOwner)
        {
            var user = new AuthenticatedUser { GamerTag = gamerTag, PlayerIndex = playerIndex, IsApplicationOwnerUser = isOwner };
            repository.AddAuthenticatedUser(gamerTag, user);
            return user;
        }

        /// <summary>
        /// Precedence traced: with no engaged index and no current tag, Owner (index 1) wins.
        /// Setting the current tag to "Current" beats the owner. Engaged index 0 beats both, and
        /// also rewrites the current tag to "First".
        /// </summary>
        [Fact]
        public void AuthenticatedUserPrefersEngagedThenCurrentThenOwnerThenFirst()
        {
            var repository = new AuthenticatedUserRepository();
            var first = AddUser(repository, "First", 0, false);
            var owner = AddUser(repository, "Owner", 1, true);
            var current = AddUser(repository, "Current", 2, false);

            Assert.Same(owner, repository.AuthenticatedUser);
            repository.CurrentlyAuthenticatedUserGamerTag = "Current";
            Assert.Same(current, repository.AuthenticatedUser);
            repository.EngagedUserIndex = 0;
            Assert.Same(first, repository.AuthenticatedUser);
            Assert.Equal("First", repository.CurrentlyAuthenticatedUserGamerTag);

            // With no owner flagged, the repository falls back to the first user added and marks
            // that user as the owner.
            var noOwner = new AuthenticatedUserRepository();
            var a = AddUser(noOwner, "A", 0, false);
            AddUser(noOwner, "B", 1, false);
            Assert.Same(a, noOwner.AuthenticatedUser);
            Assert.True(a.IsApplicationOwnerUser);
        }

        /// <summary>
        /// Removing a user who is not engaged leaves the index at 0. Removing the engaged user sets
        /// it to 254, and the choice then falls back to the owner.
        /// </summary>
        [Fact]
        public void RemovingTheEngagedUserClearsTheEngagedIndex()
        {
            var repository = new AuthenticatedUserRepository();
            var engaged = AddUser(repository, "Engaged", 0, false);
            var owner = AddUser(repository, "Owner", 1, true);
            AddUser(repository, "Other", 2, false);
            repository.EngagedUserIndex = 0;
            Assert.Same(engaged, repository.AuthenticatedUser);

            repository.RemoveAuthenticatedUser("Other");
            Assert.Equal(0, repository.EngagedUserIndex);
            repository.RemoveAuthenticatedUser("Engaged");
            Assert.Equal(254, repository.EngagedUserIndex);
            Assert.Same(owner, repository.AuthenticatedUser);
        }

        [Fact]
        public void LocalizationLooksUpFormatsAndReturnsMissingKeys()
        {
            // These expectations match the English resource text. A key that is not found comes
            // back unchanged instead of throwing.
            Assert.Equal("Back", Localization.GetByLocalizationKey("LegendBack"));
            Assert.Equal("Dev Diaries: Episode 2", Localization.Format("EpisodeExtendedTitle", "Dev Diaries", "Episode 2"));
            Assert.Equal("NoSuchKey", Localization.GetByLocalizationKey("NoSuchKey"));
        }

        [Fact]
        public void DispatcherHelperRunsQueuedWorkInOrderOnOneUiThread()
        {
            var order = new List<string>();
            var threads = new HashSet<int>();
            var done = new ManualResetEventSlim();
            Action<string> log = step =>
            {
                order.Add(step);
                threads.Add(Environment.CurrentManagedThreadId);
            };

            // Inside the outer item, the end-of-queue item is queued before the ordinary one and
            // before "first" is logged. The expected order "first, second, end" shows it still
            // runs last.
            DispatcherHelper.BeginInvoke(() =>
            {
                DispatcherHelper.BeginInvokeAtEndOfUiQueue(() =>
                {
                    log("end");
                    done.Set();
                });
                DispatcherHelper.BeginInvoke(() => log("second"));
                log("first");
            });

            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            Assert.Equal(new[] { "first", "second", "end" }, order);
            // All three steps run on one thread, and that thread is not the test's own.
            Assert.Single(threads);
            Assert.DoesNotContain(Environment.CurrentManagedThreadId, threads);
        }

        [Fact]
        public void SerializationRoundTripsAndGivesNullForBadInput()
        {
            var serialization = new JsonSerialization();
            var user = new UserModel { GamerTag = "Gamer One", SendUsageData = true, NotifiedPresenceSharing = true };

            // PromptedUserForUsageData is never set on the source object, so after the round trip
            // it keeps its default of false.
            var copy = serialization.Deserialize<UserModel>(serialization.Serialize(user));

            Assert.Equal("Gamer One", copy.GamerTag);
            Assert.True(copy.SendUsageData);
            Assert.False(copy.PromptedUserForUsageData);
            Assert.True(copy.NotifiedPresenceSharing);
            // Malformed JSON and an empty string both give null rather than an exception.
            Assert.Null(serialization.Deserialize<UserModel>("{not json"));
            Assert.Null(serialization.Deserialize<UserModel>(string.Empty));
        }

        [Fact]
        public void MergeKeepsTheOldListInstanceAndTakesANullListAsAValue()
        {
            // Merge copies the new list's items into the existing list object, so anything holding
            // the old reference sees "new".
            var categories = new List<string> { "old" };
            var old = new ProgramModel { Title = "Old", Categories = categories };
            old.Merge(new ProgramModel { Title = "New", Categories = new List<string> { "new" } });
            Assert.Same(categories, old.Categories);
            Assert.Equal(new[] { "new" }, categories);

            // When the old list is null, Merge takes the incoming list reference itself rather
            // than a copy of it.
            var empty = new ProgramModel { Title = "Old" };
            empty.Merge(new ProgramModel { Title = "New", Categories = categories });
            Assert.Equal("New", empty.Title);
            Assert.Same(categories, empty.Categories);
        }
    }
}
