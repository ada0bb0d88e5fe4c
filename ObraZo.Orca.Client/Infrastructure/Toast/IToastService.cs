/*
 * Contract for showing toasts: each level has a string overload and a RenderFragment overload, and
 * ShowToast takes the level as an argument; all accept an optional heading and click action.
 * Subscribers to OnShow receive the level, the message as a RenderFragment, the heading and the
 * click action, so a toast container can render them.
 */
using ObraZo.Orca.Client.Infrastructure.Toast.Configuration;
using Microsoft.AspNetCore.Components;
using System;

namespace ObraZo.Orca.Client.Infrastructure.Toast
{
	public interface IToastService
	{
		event Action<ToastLevel, RenderFragment, string, Action> OnShow;

		void ShowInfo(string message, string heading = "", Action onClick = null);
		void ShowInfo(RenderFragment message, string heading = "", Action onClick = null);

		void ShowSuccess(string message, string heading = "", Action onClick = null);

		void ShowSuccess(RenderFragment message, string heading = "", Action onClick = null);

		void ShowWarning(string message, string heading = "", Action onClick = null);

		void ShowWarning(RenderFragment message, string heading = "", Action onClick = null);

		void ShowError(string message, string heading = "", Action onClick = null);

		void ShowError(RenderFragment message, string heading = "", Action onClick = null);

		void ShowToast(ToastLevel level, string message, string heading = "", Action onClick = null);

		void ShowToast(ToastLevel level, RenderFragment message, string heading = "", Action onClick = null);
	}
}
