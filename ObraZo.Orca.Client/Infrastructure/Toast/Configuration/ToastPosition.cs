/*
 * Six places where toasts can appear: the left, right or center of the top or bottom edge.
 */
namespace ObraZo.Orca.Client.Infrastructure.Toast.Configuration
{
	public enum ToastPosition
	{
		TopLeft,
		TopRight,
		TopCenter,
		BottomLeft,
		BottomRight,
		BottomCenter
	}
}
