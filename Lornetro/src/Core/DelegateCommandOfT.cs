/*
 * A generic command hands execution to a required delegate and its availability check to an
 * optional predicate, casting the untyped command parameter to T. The typed overloads call the
 * same delegates without the cast.
 */
using System;

namespace Lornetro.Core
{
  public class DelegateCommand<T> : CommandBase
  {
    readonly Action<T> executeMethod;
    readonly Predicate<T> canExecuteMethod;

    public DelegateCommand(Action<T> executeMethod, Predicate<T> canExecuteMethod = null)
    {
      if (executeMethod == null)
      {
        throw new ArgumentNullException("executeMethod");
      }

      this.executeMethod = executeMethod;
      this.canExecuteMethod = canExecuteMethod;
    }

    #region ICommand

    public override void Execute(object parameter)
    {
      // The parameter must be a T, or null when T is a reference type; otherwise the cast throws.
      executeMethod((T)parameter);
    }

    public override bool CanExecute(object parameter)
    {
      // With no predicate supplied, the command is always available.
      if (canExecuteMethod == null)
      {
        return true;
      }

      /* If T is a value type and the parameter is null
       * don't do the test as it will fail. */
      if (parameter == null && typeof(T).IsValueType)
      {
        return true;
      }

      return canExecuteMethod((T)parameter);
    }

    #endregion ICommand

    public void Execute(T parameter)
    {
      executeMethod(parameter);
    }

    public bool CanExecute(T parameter)
    {
      if (canExecuteMethod == null)
      {
        return true;
      }

      return canExecuteMethod(parameter);
    }
  }
}
