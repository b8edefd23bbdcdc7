/*
 * Lets a hyperlink-styled button run an ICommand. A click executes Command with CommandParameter
 * when CanExecute allows it. Whenever Command is replaced, or raises CanExecuteChanged, the
 * button's IsEnabled is recomputed from CanExecute.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ScoreTracker.FifaClient.Helpers
{
	public class HyperlinkCommandButton : HyperlinkButton
	{
		/// <summary>
		/// Changes to Command go through CommandChanged, so the CanExecuteChanged subscription
		/// always follows the command that is currently set.
		/// </summary>
		public static DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(HyperlinkCommandButton),
		new PropertyMetadata(null /* default value */, new PropertyChangedCallback(CommandChanged)));

		public static DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(HyperlinkCommandButton),
 new PropertyMetadata(null /* default value */));

		public HyperlinkCommandButton()
		{
			// CanExecute is checked again at click time rather than relying on IsEnabled alone.
			Click += (sender, e) =>
			{
				if (Command != null && Command.CanExecute(CommandParameter))
				{
					Command.Execute(CommandParameter);
				}
			};
		}

		public ICommand Command
		{
			get { return GetValue(CommandProperty) as ICommand; }
			set { SetValue(CommandProperty, value); }
		}
		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}


		private static void CommandChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
		{
			HyperlinkCommandButton lb = source as HyperlinkCommandButton;
			if (lb == null)
				return;

			lb.RegisterCommand(args.OldValue as ICommand, args.NewValue as ICommand);
		}

		/// <summary>
		/// Detaches from the old command before attaching to the new one, so the button stops
		/// reacting to a command it no longer holds. It then refreshes IsEnabled at once.
		/// </summary>
		private void RegisterCommand(ICommand oldCommand, ICommand newCommand)
		{
			if (oldCommand != null)
				oldCommand.CanExecuteChanged -= HandleCanExecuteChanged;

			if (newCommand != null)
				newCommand.CanExecuteChanged += HandleCanExecuteChanged;

			HandleCanExecuteChanged(newCommand, System.EventArgs.Empty);
		}

		/// <summary>
		/// When Command is null, IsEnabled is left as it was, so clearing the command neither
		/// enables nor disables the button. A change to CommandParameter alone does not reach this
		/// method, because that property has no change callback.
		/// </summary>
		private void HandleCanExecuteChanged(object sender, System.EventArgs args)
		{
			if (Command != null)
				IsEnabled = Command.CanExecute(CommandParameter);
		}

		private void ExecuteCommand(object sender, RoutedEventArgs args)
		{
			if (Command != null && Command.CanExecute(CommandParameter))
			{
				Command.Execute(CommandParameter);
			}
		}
	}
}
