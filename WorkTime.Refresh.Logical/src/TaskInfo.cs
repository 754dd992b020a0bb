/*
 * A plain holder for three strings, a PM name, a task id and a task name, each read and written
 * through a property with no checks and no change events.
 */
namespace WorkTime.Refresh.Logical
{
    public class TaskInfo
    {
        private string pmName;

        public string PMName
        {
            get { return pmName; }
            set { pmName = value; }
        }

        private string taskId;

        public string TaskId
        {
            get { return taskId; }
            set { taskId = value; }
        }

        private string taskName;

        public string TaskName
        {
            get { return taskName; }
            set { taskName = value; }
        }	
    }
}
