// Stand-in for the Xbox 360 Silverlight runtime's System.Windows.Input: controller button events,
// keyboard focus, typed text, and the input-modality arguments a command receives.
// GamePadButton.Search is the raw value 13 the code compares with (the search button).
// Host/test controls: UIElement.RaiseGamePadButtonDown(button) and UIElement.RaiseTextInput(text)
// (System.Windows.cs); Control.Focus() moves focus (LostFocus/GotFocus are routed up the tree);
// FocusManager.GetFocusedElement() reads it. A D-pad press that no handler took moves the focus to
// the previous (up, left) or next (down, right) focusable element of the page shown, in tree order:
// an enabled, visible Control whose IsTabStop is set (a Button's is) and whose command, if any, can
// run. Nothing is laid out, so there is no spatial order.
namespace System.Windows.Input
{
	using System.Collections.Generic;
	using System.Windows.Controls;

	public enum GamePadButton
	{
		A,
		B,
		X,
		Y,
		DPadUp,
		DPadDown,
		DPadLeft,
		DPadRight,
		Search = 13
	}

	public delegate void TextCompositionEventHandler(object sender, TextCompositionEventArgs e);

	public class TextCompositionEventArgs : RoutedEventArgs
	{
		internal TextCompositionEventArgs(string text)
		{
			this.Text = text;
		}

		public string Text { get; private set; }

		public bool Handled { get; set; }
	}

	public class GamePadButtonEventArgs : RoutedEventArgs
	{
		internal GamePadButtonEventArgs(GamePadButton button)
		{
			this.Button = button;
		}

		public GamePadButton Button { get; private set; }

		public bool Handled { get; set; }
	}

	public static class FocusManager
	{
		private static UIElement focused;

		public static object GetFocusedElement()
		{
			return focused;
		}

		internal static void SetFocusedElement(UIElement element)
		{
			UIElement old = focused;
			if (old == element)
			{
				return;
			}

			focused = element;
			if (old != null)
			{
				old.RaiseFocusChange(false);
			}

			element.RaiseFocusChange(true);
		}

		internal static void MoveFocus(UIElement from, bool forward)
		{
			UIElement page = from;
			for (UIElement element = from; element != null; element = element.VisualParent)
			{
				if (element is Page)
				{
					page = element;
				}
			}

			var stops = new List<Control>();
			AddStops(page, stops);
			int index = stops.IndexOf(focused as Control);
			int next = index < 0 ? (forward ? 0 : stops.Count - 1) : index + (forward ? 1 : -1);
			if (next >= 0 && next < stops.Count)
			{
				stops[next].Focus();
			}
		}

		private static void AddStops(UIElement element, List<Control> stops)
		{
			Control control = element as Control;
			if (element.Visibility == Visibility.Collapsed || (control != null && !control.IsEnabled))
			{
				return;
			}

			Button button = element as Button;
			if (control != null && control.IsTabStop && (button == null || button.Command == null || button.Command.CanExecute(button.CommandParameter)))
			{
				stops.Add(control);
			}

			foreach (UIElement child in element.VisualChildren)
			{
				AddStops(child, stops);
			}
		}
	}

	public enum InputModality
	{
		Touch,
		Gamepad,
		Speech
	}

	public class InputModalityRoutedEventArgs : RoutedEventArgs
	{
		public InputModalityRoutedEventArgs(InputModality inputModality, UserInformation userInformation)
		{
			this.InputModality = inputModality;
			this.UserInformation = userInformation;
		}

		public InputModality InputModality { get; private set; }

		public UserInformation UserInformation { get; private set; }
	}

	public class UserInformation
	{
		public UserInformation(int trackingId, int playerIndex)
		{
			this.TrackingId = trackingId;
			this.PlayerIndex = playerIndex;
		}

		public int TrackingId { get; private set; }

		public int PlayerIndex { get; private set; }
	}
}
