// Stand-in for the Xbox 360 SDK's Microsoft.Xbox.Controls: the shell frame and page, the controller
// legend, the pivot and the continuous list (plain ItemsControls), and the voice bar (speech
// commands). Nothing is drawn and nothing listens to a microphone.
// Host/test controls: Legend.GetBButtonText(element) (and X, Y) read the texts set;
// VuiBar.Current.Recognize(phrase) acts as if the phrase was spoken: while recognition is started,
// the command on the bar whose SemanticValue matches (the phrase itself, or the semantic value a
// loaded grammar gives it) raises Executed and runs its TargetCommand on the UI thread.
namespace Microsoft.Xbox.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	public class XboxApplicationFrame : Frame
	{
	}

	public class XboxApplicationPage : Page
	{
	}

	public static class Legend
	{
		private static readonly DependencyProperty AButtonTextProperty = DependencyProperty.RegisterAttached("AButtonText", typeof(string), typeof(Legend), new PropertyMetadata(null));

		private static readonly DependencyProperty BButtonTextProperty = DependencyProperty.RegisterAttached("BButtonText", typeof(string), typeof(Legend), new PropertyMetadata(null));

		private static readonly DependencyProperty XButtonTextProperty = DependencyProperty.RegisterAttached("XButtonText", typeof(string), typeof(Legend), new PropertyMetadata(null));

		private static readonly DependencyProperty YButtonTextProperty = DependencyProperty.RegisterAttached("YButtonText", typeof(string), typeof(Legend), new PropertyMetadata(null));

		public static void SetAButtonText(DependencyObject element, string value)
		{
			element.SetValue(AButtonTextProperty, value);
		}

		public static void SetBButtonText(DependencyObject element, string value)
		{
			element.SetValue(BButtonTextProperty, value);
		}

		public static void SetXButtonText(DependencyObject element, string value)
		{
			element.SetValue(XButtonTextProperty, value);
		}

		public static void SetYButtonText(DependencyObject element, string value)
		{
			element.SetValue(YButtonTextProperty, value);
		}

		public static string GetBButtonText(DependencyObject element)
		{
			return (string)element.GetValue(BButtonTextProperty);
		}

		public static string GetXButtonText(DependencyObject element)
		{
			return (string)element.GetValue(XButtonTextProperty);
		}

		public static string GetYButtonText(DependencyObject element)
		{
			return (string)element.GetValue(YButtonTextProperty);
		}
	}

	public class Pivot : ItemsControl
	{
	}

	public class PivotItem : ContentControl
	{
		public object Header { get; set; }
	}

	public class ContinuousList : ItemsControl
	{
	}

	public enum VuiPersistence
	{
		Application,
		Reactivate
	}

	public class VuiCommandExecutedEventArgs : EventArgs
	{
	}

	public class VuiCommand
	{
		public string SemanticValue { get; set; }

		public string DisplayText { get; set; }

		public VuiPersistence Persistence { get; set; }

		public ICommand TargetCommand { get; set; }

		public event EventHandler<VuiCommandExecutedEventArgs> Executed;

		public override bool Equals(object obj)
		{
			VuiCommand other = obj as VuiCommand;
			return other != null && other.SemanticValue == this.SemanticValue;
		}

		public override int GetHashCode()
		{
			return this.SemanticValue == null ? 0 : this.SemanticValue.GetHashCode();
		}

		internal void Execute()
		{
			if (this.Executed != null)
			{
				this.Executed(this, new VuiCommandExecutedEventArgs());
			}

			if (this.TargetCommand != null && this.TargetCommand.CanExecute(null))
			{
				this.TargetCommand.Execute(null);
			}
		}
	}

	public static class VuiCommands
	{
		private static readonly VuiCommand goBack = new VuiCommand { SemanticValue = "GoBack", DisplayText = "Go back" };

		public static VuiCommand GoBack
		{
			get { return goBack; }
		}
	}

	public class VuiGrammar
	{
		internal readonly Dictionary<string, string> Phrases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

		public void AddPhrase(string text, string semanticValue)
		{
			this.Phrases[text] = semanticValue;
		}
	}

	public class VuiBar
	{
		private static readonly VuiBar current = new VuiBar();

		private readonly List<VuiGrammar> grammars = new List<VuiGrammar>();

		private VuiBar()
		{
			this.PrimaryCommands = new List<VuiCommand>();
			this.SecondaryCommands = new List<VuiCommand>();
		}

		public static VuiBar Current
		{
			get { return current; }
		}

		public bool IsRecognitionStarted { get; private set; }

		public IList<VuiCommand> PrimaryCommands { get; private set; }

		public IList<VuiCommand> SecondaryCommands { get; private set; }

		public void StartRecognition()
		{
			this.IsRecognitionStarted = true;
		}

		public void StopRecognition()
		{
			this.IsRecognitionStarted = false;
		}

		public void LoadGrammar(VuiGrammar grammar)
		{
			this.grammars.Add(grammar);
		}

		public void UnloadGrammar(VuiGrammar grammar)
		{
			this.grammars.Remove(grammar);
		}

		public bool Recognize(string phrase)
		{
			if (!this.IsRecognitionStarted)
			{
				return false;
			}

			string semanticValue = this.grammars.Where(g => g.Phrases.ContainsKey(phrase)).Select(g => g.Phrases[phrase]).FirstOrDefault() ?? phrase;
			VuiCommand command = this.PrimaryCommands.Concat(this.SecondaryCommands).FirstOrDefault(c => string.Equals(c.SemanticValue, semanticValue, StringComparison.OrdinalIgnoreCase));
			if (command == null)
			{
				return false;
			}

			Deployment.Current.Dispatcher.BeginInvoke(command.Execute);
			return true;
		}
	}
}
