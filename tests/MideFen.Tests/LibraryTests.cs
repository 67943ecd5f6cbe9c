/*
 * Tests of the shared library. QueryTests runs predicate building, sorting, paging and the
 * datatables result set as SQL against Insurer rows. LibraryRuleTests covers hashing,
 * data-annotation validation and in-memory sorting without a database. QueryTests seeds five
 * insurers only when the table is empty, and its expected counts assume those five are the only
 * Insurer rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using MideFen.DataAccess;
using MideFen.DataAccess.Entity;
using MideFen.Library;
using MideFen.Library.Datatables;
using Xunit;

namespace MideFen.Tests
{
    [Trait("Category", "Database")]
    public class QueryTests : IClassFixture<DatabaseFixture>
    {
        public QueryTests()
        {
            using (var context = new MyContext())
            {
                var insurers = new Repository<Insurer>(context);
                // Seeding is skipped once any insurer exists, so later instances reuse the first
                // set of rows.
                if (insurers.Count(i => true) > 0) return;
                foreach (var n in new[] { "C", "A", "E", "B", "D" })
                    insurers.Add(new Insurer { InsID = "Q" + n, InsName = "Insurer " + n, isActive = n != "E", sort = "CAEBD".IndexOf(n) });
                insurers.SaveChanges();
            }
        }

        [Fact]
        public void CombinedPredicateRunsAsSqlOnMyContext()
        {
            // Starting from False makes the Or chain a plain union: names ending in A or E. Adding
            // the isActive condition with And drops E, leaving QA.
            var predicate = ExpressionBuilder.False<Insurer>().Or(i => i.InsName.EndsWith("A")).Or(i => i.InsName.EndsWith("E"));
            predicate = ExpressionBuilder.And(predicate, i => i.isActive);
            using (var context = new MyContext())
            {
                var found = new Repository<Insurer>(context).Find(predicate).Select(i => i.InsID).ToList();
                Assert.Equal(new[] { "QA" }, found);
                Assert.Equal(5, new Repository<Insurer>(context).Count(ExpressionBuilder.True<Insurer>()));
            }
        }

        [Fact]
        public void OrderByNameThenPageFromIndexZero()
        {
            using (var context = new MyContext())
            {
                var sorting = new SortingCriteria { new SortBy { Name = "InsName", Direction = SortDirection.Descending } };
                // PageIndex counts from zero. Names sorted descending give E, D, C, B, A, and in
                // pages of two index 1 holds C and B.
                var page = new Repository<Insurer>(context).GetQuery().OrderBy(sorting).Page(new PagingCriteria { PageIndex = 1, PageSize = 2 });
                Assert.Equal(new[] { "QC", "QB" }, page.Select(i => i.InsID).ToList());
            }
        }

        [Fact]
        public void ResultSetCountsFilteredRowsAndReturnsTheRequestedPage()
        {
            var param = new DTParameters
            {
                Start = 2, Length = 2,
                Columns = new[] { new DTColumn { Data = "InsName" } },
                Order = new[] { new DTOrder { Column = 0, Dir = DTOrderDir.ASC } },
            };
            using (var context = new MyContext())
            {
                var set = new ResultSet<Insurer>();
                // Four insurers pass the isActive filter, and rowCount holds that filtered total,
                // not the page size. Ascending by name gives A, B, C, D, and Start 2 with Length 2
                // returns C and D.
                var rows = set.GetResult(param, new Repository<Insurer>(context).GetQuery(), i => i.isActive).ToList();
                Assert.Equal(4, set.rowCount);
                Assert.Equal(new[] { "QC", "QD" }, rows.Select(i => i.InsID));
            }
        }
    }

    public class LibraryRuleTests
    {
        private class Request
        {
            /// <summary>
            /// ValidateEntity is expected to report this message when username is null.
            /// </summary>
            [Required(ErrorMessage = "username is required")]
            public string username { get; set; }
        }

        [Fact]
        public void HashHelperRoundTripsAndIsDeterministic()
        {
            var hash = new HashHelper();
            var once = hash.EncryptTokenUsingMd5("secret password", "key");
            Assert.Equal(once, hash.EncryptTokenUsingMd5("secret password", "key"));
            Assert.NotEqual(once, hash.EncryptTokenUsingMd5("secret password", "other key"));
            // Decrypting with the same key returns the plain text, so the token is reversible, not
            // a one-way hash.
            Assert.Equal("secret password", hash.DecryptTokenUsingMd5(once, "key"));
        }

        [Fact]
        public void ValidateEntityReportsAMissingRequiredField()
        {
            var result = DataAnnotation.ValidateEntity(new Request());
            Assert.True(result.HasError);
            Assert.Contains("username is required", result.HasErrorMessage);
            Assert.False(DataAnnotation.ValidateEntity(new Request { username = "u" }).HasError);
        }

        [Fact]
        public void OrderByWorksInMemoryAndUnknownNamesAreSkipped()
        {
            var list = new List<Insurer> { new Insurer { InsName = "b" }, new Insurer { InsName = "a" } }.AsQueryable();
            // The unknown name "nope" is skipped, not thrown on, and "insname" still matches
            // InsName despite the case.
            var sorted = list.OrderBy(new SortingCriteria { new SortBy { Name = "nope" }, new SortBy { Name = "insname" } });
            Assert.Equal(new[] { "a", "b" }, sorted.Select(i => i.InsName));
        }
    }
}
