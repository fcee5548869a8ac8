using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Lornetro.Core
{
    /// <summary>
    /// Provides a base implementation of the <see cref="ICommand"/> interface.
    /// </summary>
    public abstract class CommandBase : ICommand
    {
        #region Fields

        private readonly Dispatcher dispatcher;

        #endregion Fields

        #region Events

        /// <summary>
        /// Occurs when changes occur that affect whether or not the command should execute.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        #endregion Events

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="CommandBase"/>.
        /// </summary>
        protected CommandBase()
        {
            // Captures the UI dispatcher at construction so CanExecuteChanged can be marshalled
            // from any thread later.
            dispatcher = Deployment.Current.Dispatcher;
        }

        #endregion Constructors

        #region ICommand Members

        /// <summary>
        /// Defines the method that determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">
        /// Data used by the command.  If the command does not require data to be passed, this
        /// object can be set to null.
        /// </param>
        /// <returns>
        /// true if this command can be executed; otherwise, false is returned.
        /// </returns>
        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Defines the method to be called when the command is invoked.
        /// </summary>
        /// <param name="parameter">
        /// Data used by the command.  If the command does not require data to be passed, this
        /// object can be set to null.
        /// </param>
        public abstract void Execute(object parameter);

        void ICommand.Execute(object parameter)
        {
            Execute(parameter);
        }

        bool ICommand.CanExecute(object parameter)
        {
            return CanExecute(parameter);
        }

        #endregion ICommand Members

        /// <summary>
        /// Raises the CanExecuteChanged event.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            OnCanExecuteChanged();
        }

        /// <summary>
        /// Raises the CanExecuteChanged event.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Allows the derived class to raise the event.")]
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Used before being overridden")]
        protected virtual void OnCanExecuteChanged()
        {
            // Off the UI thread, the call is re-queued onto the dispatcher and the event is raised
            // there asynchronously.
            if (!dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(new ThreadStart(OnCanExecuteChanged));
                return;
            }

            var handler = CanExecuteChanged;

            if (handler != null)
            {
                // The sender is null rather than this command; handlers must not rely on sender.
                handler(null, EventArgs.Empty);
            }
        }
    }
}
