/*
 * Holds numeric error codes as constants for failures when the resources manager applet loads or
 * deletes data.
 */
namespace Welririx.ResourcesManager
{
	public struct ResourcesManagerAppletErrors
	{
		public const long FailedLoadingMainObjBind = 1056499;
		public const long FailedLoadingEmployeeById = 1056498;
		public const long FailedLoadingChildNodes = 1056496;
		public const long FailedDeletingObjByKey = 1056497;
		public const string ErrorMessages = @"";
	}
}
