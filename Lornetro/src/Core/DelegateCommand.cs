using System;

namespace Lornetro.Core
{
    /// <summary>
    /// Provides a delegate (lambda) based implementation of the CommandBase
    /// abstract command.
    /// </summary>
    public class DelegateCommand : CommandBase
    {
        #region Fields

        private readonly Action executeMethod;
        private readonly Func<bool> canExecuteMethod;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of <see cref="DelegateCommand"/>.
        /// </summary>
        /// <param name="executeMethod">Method to invoke on execute.</param>
        /// <param name="canExecuteMethod">
        /// Method to invoke when determining whether or not the method
        /// can be executed.
        /// </param>
        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod = null)
        {
            // A missing execute delegate fails at construction rather than on first use.
            if (executeMethod == null)
            {
                throw new ArgumentNullException("executeMethod");
            }

            this.executeMethod = executeMethod;
            this.canExecuteMethod = canExecuteMethod;
        }
        #endregion Constructors

        public override void Execute(object parameter)
        {
            executeMethod();
        }

        public override bool CanExecute(object parameter)
        {
            // With no predicate the command can always execute.
            if (canExecuteMethod == null) return true;

            return canExecuteMethod();
        }
    }
}
