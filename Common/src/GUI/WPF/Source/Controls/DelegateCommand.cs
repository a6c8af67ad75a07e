/*
 * ICommand that forwards Execute and CanExecute to delegates given at construction; without a
 * canExecute delegate the command is always enabled.
 */
#region usings
using System;
using System.Windows.Input;
#endregion

namespace Velnora.Windows.Input
{
	public class DelegateCommand : ICommand
	{
		#region フィールド
		private Action<object> _execute;
		private Func<object,bool> _canExecute;
		#endregion

		#region コンストラクタ
		public DelegateCommand(Action<object> execute)
			:this(execute, _ => true)
		{
		}
		public DelegateCommand(Action<object> execute, Func<object,bool> canExecute)
		{
			this._execute = execute;
			this._canExecute = canExecute;
		}
		#endregion

		#region パブリックメソッド
		public bool CanExecute (object parameter)
		{
			return this._canExecute(parameter);
		}
		/// <summary>
		/// Subscribers are handed to CommandManager.RequerySuggested, so WPF re-queries CanExecute
		/// on its own; this class never raises the event itself.
		/// </summary>
		public event EventHandler CanExecuteChanged
		{
     	add { CommandManager.RequerySuggested += value; }
      remove { CommandManager.RequerySuggested -= value; }
   	}
		public void Execute (object parameter)
		{
			this._execute(parameter);
		}
		#endregion
	}
}
