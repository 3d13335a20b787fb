namespace Ellano.Platform.Communications.Enums
{
	/// <summary>
	/// Specifies the TaskType
	/// </summary>
	public enum TaskType
    {
		/// <summary>
		/// Represents the ToDo
		/// </summary>
		Todo = 1,

		/// <summary>
		/// Represents the WorkflowTask
		/// </summary>
		WorkflowTask = 2,

		/// <summary>
		/// Represents the Group
		/// </summary>
		Group = 3,

		/// <summary>
		/// Represents the Normal
		/// </summary>
		Normal = 4,

		/// <summary>
		/// Represents the UnPlanned
		/// </summary>
		UnPlanned = 5,

		/// <summary>
		/// Represents the Recurring
		/// </summary>
		Recurring = 6,
		General = 7,
		Approval = 8

	}
}
