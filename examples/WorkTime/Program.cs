/*
 * Builds a new database in a temporary file, fills it through one WorkTimeDataContext, reads the
 * employees back through EmployeeManager on that same context, then deletes the file; an exception
 * before the last step leaves the file behind.
 */
using System;
using System.IO;
using WorkTime.Refresh.Logical;
using WorkTime.Refresh.Logical.Stubs;

// Makes the stand-in WorkTime database from the schema, stores two employees, a project and a
// task through WorkTimeDataContext, and prints what EmployeeManager.GetAllEmployees returns.
class Program
{
    static void Main()
    {
        string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string schema = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WorkTime.sql");
        var context = new WorkTimeDataContext(WorkTimeSqlite.Open(file, schema));
        // Every other date comes from this one: the second employee starts two months after it,
        // and the project ends six months after it.
        DateTime start = new DateTime(2026, 1, 5);
        context.Employees.InsertOnSubmit(new Employee { EmpId = "E001", EmpName = "Alice", EmpType = 1, CapRate = 1.5m, PMCode = 1, PMRate = 2.25m, EmpEmail = "alice@example.com", StartWorkDate = start });
        context.Employees.InsertOnSubmit(new Employee { EmpId = "E002", EmpName = "Bob", EmpType = 2, CapRate = 1.0m, PMCode = 0, PMRate = 0m, EmpEmail = "bob@example.com", StartWorkDate = start.AddMonths(2) });
        context.Projects.InsertOnSubmit(new Project { ProjectId = "P001", ProjectName = "Refresh", ProjectTemplate = "STD", PStartTime = start, PEndTime = start.AddMonths(6), PMId = "E001", ProjectRate = 1.2m, ProjectType = 1, IsExam = 0 });
        context.Tasks.InsertOnSubmit(new Task { ProjectTemplate = "STD", TaskId = "T01", TaskName = "Design", TStartTime = start, TaskLevel = 1 });
        context.SubmitChanges();

        // {1,-6} and {2,-18} left-align the name and email in 6 and 18 characters; longer values
        // are printed whole, not cut.
        foreach (Employee employee in new EmployeeManager(context).GetAllEmployees())
            Console.WriteLine("{0}  {1,-6} {2,-18} type {3}  cap {4}  since {5:yyyy-MM-dd}", employee.EmpId, employee.EmpName, employee.EmpEmail, employee.EmpType, employee.CapRate, employee.StartWorkDate);
        File.Delete(file);
    }
}
