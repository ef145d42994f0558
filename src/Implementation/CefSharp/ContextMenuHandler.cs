/*
 * CefSharp context-menu handler that asks the host control first, then either empties the menu or
 * rebuilds it. OnBeforeContextMenu keeps only editing commands and appends Reload plus three
 * custom commands, which OnContextMenuCommand carries out. RunContextMenu returns false, leaving
 * the display of the menu to CefSharp.
 */
using System.Collections.Generic;
using CefSharp;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.CefSharp
{
    class ContextMenuHandler : IContextMenuHandler
    {
        private WebBrowserControl m_control;
        /// <summary>
        /// False by default; while false the menu is always emptied, whatever handlers do.
        /// </summary>
        private bool m_enableDevTools;

        public ContextMenuHandler(WebBrowserControl control, bool enableDevTools = false)
        {
            m_control = control;
            m_enableDevTools = enableDevTools;

        }

        /// <summary>
        /// Editing commands that survive the rebuild; every other built-in entry is removed.
        /// </summary>
        private static readonly HashSet<CefMenuCommand> s_commandsToKeep = new HashSet<CefMenuCommand>
        {
            CefMenuCommand.Copy,
            CefMenuCommand.Paste,
            CefMenuCommand.Cut,
            CefMenuCommand.Undo,
            CefMenuCommand.Redo,
            CefMenuCommand.Delete,
            CefMenuCommand.SelectAll
        };

        /// <summary>
        /// Custom command ids, compared in OnContextMenuCommand to route the three added items.
        /// </summary>
        private static readonly CefMenuCommand SHOW_DEV_TOOLS = (CefMenuCommand)26501;
        private static readonly CefMenuCommand CLOSE_DEV_TOOLS = (CefMenuCommand)26502;
        private static readonly CefMenuCommand DISMISS_MENU = (CefMenuCommand)26503;

        void IContextMenuHandler.OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
            var menuContext = new ContextMenuRequestedEventArgs();
            m_control.RaiseContextMenuRequested(menuContext);

            // An empty model means CEF shows no menu at all.
            if (menuContext.Handled || !m_enableDevTools)
            {
                // The host wants to do something custom
                model.Clear();
                return;
            }

            // Walks backwards so RemoveAt never shifts unchecked items; with Copy, Back, Paste,
            // removing Back at index 1 leaves index 0 still to check.
            for (var i = model.Count - 1; i >= 0; i--)
            {
                var id = model.GetCommandIdAt(i);
                if (!s_commandsToKeep.Contains(id))
                {
                    model.RemoveAt(i);
                }
            }
            // The separator appears only when an editing command survived, so the menu never opens
            // with a separator.
            if (model.Count > 0)
            {
                model.AddSeparator();
            }

            model.AddItem(CefMenuCommand.Reload, "Reload Page");
            model.AddSeparator();
            model.AddItem(SHOW_DEV_TOOLS, "Show DevTools");
            model.AddItem(CLOSE_DEV_TOOLS, "Close DevTools");
            model.AddSeparator();
            model.AddItem(DISMISS_MENU, "Dismiss");
        }

        /// <summary>
        /// True marks a custom command handled; false leaves Reload and the kept editing commands
        /// to CEF's default handling.
        /// </summary>
        bool IContextMenuHandler.OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            if (commandId == SHOW_DEV_TOOLS)
            {
                browser.GetHost().ShowDevTools();
                return true;
            }
            if (commandId == CLOSE_DEV_TOOLS)
            {
                browser.GetHost().CloseDevTools();
                return true;
            }
            if (commandId == DISMISS_MENU)
            {
                return true;
            }

            return false;
        }

        void IContextMenuHandler.OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame)
        {
        }

        bool IContextMenuHandler.RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
        {
            return false;
        }
    }
}
