using System.Collections.Generic;
using System.Linq;

namespace WorkTime.Refresh.Logical
{
    public class EmployeeManager
    {
        private WorkTimeDataContext dataContext;

        /// <summary>
        /// Reads the database named by the WorkTimeConnectionString setting.
        /// </summary>
        public EmployeeManager() : this(new WorkTimeDataContext())
        {
        }

        public EmployeeManager(WorkTimeDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        /// <summary>
        /// Each call returns a new list of the employees in the database, so callers may modify it
        /// without affecting other callers.
        /// </summary>
        public List<Employee> GetAllEmployees()
        {
            List<Employee> employeeList = dataContext.Employees.ToList();
            return employeeList;
        }
    }
}
