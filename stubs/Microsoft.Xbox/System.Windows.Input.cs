// Stand-in for the Xbox 360 Silverlight runtime's System.Windows.Input: controller button events,
// keyboard focus, and the input-modality arguments a command receives.
// GamePadButton.Search is the raw value 13 the code compares with (the search button).
// Host/test controls: UIElement.RaiseGamePadButtonDown(button) (System.Windows.cs); Control.Focus()
// moves focus (LostFocus/GotFocus are routed up the tree); FocusManager.GetFocusedElement() reads it.
namespace System.Windows.Input
{
	public enum GamePadButton
	{
		A,
		B,
		X,
		Y,
		Search = 13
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
