// Stands in for the Android native popup plugin and the system's storage-permission prompt.
using System;
using System.Collections.Generic;

namespace Platform.Android
{
	public enum MessageState { YES, NO }

	// A one-button ("Ok") message, shown as soon as it is made.
	public class NativeMessage
	{
		public NativeMessage(string title, string message)
		{
			NativePopups.Show(title, message, new[] { "Ok" }, button => AndroidMessage.Complete(MessageState.YES));
		}
	}

	// A yes/no dialog, shown by init().
	public class NativeDialog
	{
		private readonly string title, message, yes, no;

		public NativeDialog(string title, string message, string yes, string no)
		{
			this.title = title;
			this.message = message;
			this.yes = yes;
			this.no = no;
		}

		public void init()
		{
			NativePopups.Show(title, message, new[] { yes, no },
				button => AndroidDialog.Complete(button == yes ? MessageState.YES : MessageState.NO));
		}
	}

	public static class AndroidMessage
	{
		public static event Action<MessageState> onMessagePopupComplete;

		internal static void Complete(MessageState state)
		{
			if (onMessagePopupComplete != null) onMessagePopupComplete(state);
		}
	}

	public static class AndroidDialog
	{
		public static event Action<MessageState> onDialogPopupComplete;

		internal static void Complete(MessageState state)
		{
			if (onDialogPopupComplete != null) onDialogPopupComplete(state);
		}
	}

	// The system prompt for storage access. Once allowed, later requests are granted without a prompt.
	public static class AndroidPermission
	{
		public static bool StorageGranted;

		public static void RequestStorage(Action<bool> callback)
		{
			if (StorageGranted) {
				Console.WriteLine("popup: storage permission already granted");
				if (callback != null) callback(true);
				return;
			}
			NativePopups.Show("Permission", "Allow access to photos, media and files on your device?", new[] { "Allow", "Deny" },
				button => {
					StorageGranted = button == "Allow";
					if (callback != null) callback(StorageGranted);
				});
		}
	}

	public class NativePopup
	{
		public string Title;
		public string Message;
		public string[] Buttons;
		internal Action<string> OnAnswer;
	}

	// Host side: the popups on screen, newest last, and the user's answer to them.
	public static class NativePopups
	{
		public static List<NativePopup> Pending = new List<NativePopup>();

		internal static void Show(string title, string message, string[] buttons, Action<string> onAnswer)
		{
			Pending.Add(new NativePopup { Title = title, Message = message, Buttons = buttons, OnAnswer = onAnswer });
			Console.WriteLine("popup: " + title + ": " + message + " [" + string.Join("] [", buttons) + "]");
		}

		// Presses the button of the newest pending popup that has it; false if none has.
		public static bool Answer(string buttonText)
		{
			for (int i = Pending.Count - 1; i >= 0; i--) {
				NativePopup popup = Pending[i];
				if (Array.IndexOf(popup.Buttons, buttonText) < 0) continue;
				Pending.RemoveAt(i);
				Console.WriteLine("popup: " + popup.Title + ": pressed " + buttonText);
				popup.OnAnswer(buttonText);
				return true;
			}
			return false;
		}

		// Clears the pending popups and the storage permission.
		public static void Reset()
		{
			Pending.Clear();
			AndroidPermission.StorageGranted = false;
		}
	}
}
