/*
 * Toast severity levels, matching the Info, Success, Warning and Error show methods.
 */
namespace ObraZo.Orca.Client.Infrastructure.Toast.Configuration
{
	public enum ToastLevel
	{
		Info,
		Success,
		Warning,
		Error
	}
}
