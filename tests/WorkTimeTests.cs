/*
 * Exercises the WorkTime LINQ to SQL data context on a SQLite file. Each test instance has its own
 * database file, and only a test's first connection applies the WorkTime.sql schema. Contexts on
 * separate connections let a test read back what another wrote, or change a row behind a context
 * that has already loaded it.
 */
using System;
using System.Data;
using System.Data.Linq;
using System.Linq;
using WorkTime.Refresh.Logical;
using WorkTime.Refresh.Logical.Stubs;
using Xunit;

namespace Tests
{
    public class WorkTimeTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own file.
        /// </summary>
        readonly string file = Repo.NewFolder() + "worktime.db";

        IDbConnection Open(bool withSchema = false)
        {
            // The schema script path is passed only when asked for; tests ask on their first
            // connection to the file.
            return WorkTimeSqlite.Open(file, withSchema ? Repo.At("WorkTime.Refresh.Logical", "WorkTime.sql") : null);
        }

        static void Execute(IDbConnection connection, string sql)
        {
            using (IDbCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void GetAllEmployees_returns_the_stored_employees()
        {
            IDbConnection connection = Open(true);
            // Values follow the table's column order; the NULL must come back as a null PMPwd.
            Execute(connection, "INSERT INTO dbo.Employee VALUES ('E1', 'Ann', 1, 1.5, 2, 2.25, NULL, 'ann@example.com', '2026-01-05 00:00:00')");
            Execute(connection, "INSERT INTO dbo.Employee VALUES ('E2', 'Ben', 3, 1.0, 0, 0, 'pw', 'ben@example.com', '2026-02-01 00:00:00')");

            // Sorted by EmpId so the asserts do not depend on query order.
            var employees = new EmployeeManager(new WorkTimeDataContext(connection)).GetAllEmployees().OrderBy(e => e.EmpId).ToList();

            Assert.Equal(new[] { "E1", "E2" }, employees.Select(e => e.EmpId));
            Assert.Equal("Ann", employees[0].EmpName);
            Assert.Equal(2.25m, employees[0].PMRate);
            Assert.Null(employees[0].PMPwd);
            Assert.Equal(new DateTime(2026, 2, 1), employees[1].StartWorkDate);
        }

        [Fact]
        public void Submitted_rows_and_changes_are_read_back()
        {
            var context = new WorkTimeDataContext(Open(true));
            context.Tasks.InsertOnSubmit(new Task { ProjectTemplate = "STD", TaskId = "T1", TaskName = "Design", TStartTime = new DateTime(2026, 3, 1) });
            context.Projects.InsertOnSubmit(new Project { ProjectId = "P1", ProjectName = "Refresh", ProjectTemplate = "STD", PStartTime = new DateTime(2026, 3, 1), PEndTime = new DateTime(2026, 9, 1), PMId = "E1", ProjectRate = 1.2m, ProjectType = 1 });
            context.SubmitChanges();
            Task task = context.Tasks.Single(t => t.TaskId == "T1");
            task.TaskName = "Build";
            task.TEndTime = new DateTime(2026, 4, 1);
            // This second submit updates the task that the context has been tracking since the
            // first.
            context.SubmitChanges();

            // A new context on a fresh connection reads from the file, not from the first
            // context's objects.
            var reader = new WorkTimeDataContext(Open());
            Task stored = reader.Tasks.Single();
            Assert.Equal("Build", stored.TaskName);
            Assert.Equal(new DateTime(2026, 4, 1), stored.TEndTime);
            // TaskLevel was never set, so it reads back null.
            Assert.Null(stored.TaskLevel);
            Assert.Equal(1.2m, reader.Projects.Single().ProjectRate);
        }

        [Fact]
        public void Updating_a_row_changed_meanwhile_raises_ChangeConflictException()
        {
            var first = new WorkTimeDataContext(Open(true));
            first.Employees.InsertOnSubmit(new Employee { EmpId = "E1", EmpName = "Ann", EmpEmail = "ann@example.com", StartWorkDate = new DateTime(2026, 1, 5) });
            first.SubmitChanges();

            var second = new WorkTimeDataContext(Open());
            Employee theirs = second.Employees.Single();
            // A third connection changes the row after the second context loaded it, so the update
            // check on submit finds different values and throws.
            Execute(Open(), "UPDATE dbo.Employee SET EmpEmail = 'anna@example.com'");
            theirs.EmpName = "Annie";

            Assert.Throws<ChangeConflictException>(() => second.SubmitChanges());
        }
    }
}
