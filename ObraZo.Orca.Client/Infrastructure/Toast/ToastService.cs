/*
 * Every Show method ends in the RenderFragment overload of ShowToast, which hands level, content,
 * heading and click callback to the handlers on OnShow. When no handler is attached, the
 * null-conditional invoke does nothing and the toast is not shown. The level-named methods only
 * fix the ToastLevel.
 */
using ObraZo.Orca.Client.Infrastructure.Toast.Configuration;
using Microsoft.AspNetCore.Components;
using System;

namespace ObraZo.Orca.Client.Infrastructure.Toast
{
	/// <summary>
	/// Raises OnShow for every toast; the ToastList in the layout listens and shows them. Text
	/// messages are wrapped in a RenderFragment so listeners get one form.
	/// </summary>
	public class ToastService : IToastService
	{
		/// <summary>
		/// Handlers get the level, the content, the heading (empty string by default, not null) and
		/// the click callback, which is null when the caller passed none.
		/// </summary>
		public event Action<ToastLevel, RenderFragment, string, Action> OnShow;

		public void ShowInfo(string message, string heading = "", Action onClick = null)
			=> ShowToast(ToastLevel.Info, message, heading, onClick);

		public void ShowInfo(RenderFragment message, string heading = "", Action onClick = null)
			=> ShowToast(ToastLevel.Info, message, heading, onClick);

		public void ShowSuccess(string message, string heading = "", Action onClick = null)
			=> ShowToast(ToastLevel.Success, message, heading, onClick);

		public void ShowSuccess(RenderFragment message, string heading = "", Action onClick = null)
			=> ShowToast(ToastLevel.Success, message, heading, onClick);

		public void ShowWarning(string message, string heading = "", Action onClick = null)
			=> ShowToast(ToastLevel.Warning, message, heading, onClick);

		public void ShowWarning(RenderFragment message, string heading = "", Action onClick = null)
			=> ShowToast(ToastLevel.Warning, message, heading, onClick);

		public void ShowError(string message, string heading = "", Action onClick = null)
			=> ShowToast(ToastLevel.Error, message, heading, onClick);

		public void ShowError(RenderFragment message, string heading = "", Action onClick = null)
			=> ShowToast(ToastLevel.Error, message, heading, onClick);

		/// <summary>
		/// AddContent at sequence 0 writes the string as text, so any markup in the message is
		/// shown literally rather than rendered.
		/// </summary>
		public void ShowToast(ToastLevel level, string message, string heading = "", Action onClick = null)
			=> ShowToast(level, builder => builder.AddContent(0, message), heading, onClick);

		public void ShowToast(ToastLevel level, RenderFragment message, string heading = "", Action onClick = null)
			=> OnShow?.Invoke(level, message, heading, onClick);
	}
}
