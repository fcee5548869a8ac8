/*
 * Lets an application bar icon button or menu item, picked by its position, be tied to a
 * CommandBase, so that a click runs the command and CanExecuteChanged drives the item's IsEnabled.
 * GetButton and GetMenuItem look items up by index. The two Bind methods use them, record each
 * bound item in one shared static list so an item is wired only once, and then raise
 * CanExecuteChanged so the enabled state is set straight away.
 */
using Lornetro.Core;
using Microsoft.Phone.Shell;
using System;
using System.Collections.Generic;

namespace Lornetro.Controls
{
    public static class ApplicationBarExtensions
    {
        public static ApplicationBarIconButton GetButton(this IApplicationBar applicationBar, int index)
        {
            // An index past the end gives null, which the Bind methods take as nothing to bind.
            if (index >= applicationBar.Buttons.Count)
            {
                return null;
            }

            return (ApplicationBarIconButton)applicationBar.Buttons[index];
        }

        public static ApplicationBarMenuItem GetMenuItem(this IApplicationBar applicationBar, int index)
        {
            if (index >= applicationBar.MenuItems.Count)
            {
                return null;
            }

            return (ApplicationBarMenuItem)applicationBar.MenuItems[index];
        }

        private static List<IApplicationBarMenuItem> bindings = new List<IApplicationBarMenuItem>();

        public static void BindButtonCommand(this IApplicationBar applicationBar, int index, CommandBase command)
        {
            ApplicationBarIconButton button = applicationBar.GetButton(index);
            if (button == null)
            {
                return;
            }

            // Binding the same button a second time, even with another command, returns here, so
            // the first command stays attached.
            if (bindings.Contains(button)) return;
            bindings.Add(button);

            command.CanExecuteChanged +=
                (sender, e) =>
                {
                    button.IsEnabled = command.CanExecute(null);
                };

            button.Click +=
                (sender, e) =>
                {
                    command.Execute(null);
                };

            // This one raise sets the initial IsEnabled; CommandBase posts it to the UI dispatcher
            // when called from another thread.
            command.RaiseCanExecuteChanged();
        }

        public static void BindMenuItemCommand(this IApplicationBar applicationBar, int index, CommandBase command)
        {
            ApplicationBarMenuItem menuItem = applicationBar.GetMenuItem(index);
            if (menuItem == null)
            {
                return;
            }

            if (bindings.Contains(menuItem)) return;
            bindings.Add(menuItem);

            command.CanExecuteChanged +=
                (sender, e) =>
                {
                    menuItem.IsEnabled = command.CanExecute(null);
                };

            menuItem.Click +=
                (sender, e) =>
                {
                    command.Execute(null);
                };

            command.RaiseCanExecuteChanged();
        }
    }
}
