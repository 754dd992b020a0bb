using System.Collections.Generic;

namespace WorkTime.Refresh.Logical
{
    public class EmployeeManager
    {
        /// <summary>
        /// Each call returns a new empty list, so callers may modify it without affecting other
        /// callers.
        /// </summary>
        public List<Employee> GetAllEmployees()
        {
            List<Employee> employeeList = new List<Employee>();
            return employeeList;
        }
    }
}
