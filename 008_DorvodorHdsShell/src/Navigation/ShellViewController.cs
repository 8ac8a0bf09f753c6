using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Dorvodor.Hds.Shell
{
    /// <summary>
    /// The pages of the view-first stack shown over the current screen.
    /// </summary>
    public enum PageKey
    {
        VehicleLookup,
        VehicleId,
        ProtocolSelection,
        InvalidVin
    }

    /// <summary>
    /// One open page: the views shown in it, the last on top.
    /// </summary>
    public class ShellViewEntry
    {
        private readonly Stack<FrameworkElement> views = new Stack<FrameworkElement>();

        public ShellViewEntry(PageKey key)
        {
            Key = key;
        }

        public PageKey Key { get; }

        public FrameworkElement View => views.Count > 0 ? views.Peek() : null;

        public void ShowView(FrameworkElement view)
        {
            views.Push(view);
            ShellViewController.OnViewsChanged();
        }

        /// <summary>
        /// Goes back to the view shown before the top one; with none left the page closes.
        /// </summary>
        public void TransitionToPreviousView()
        {
            views.Pop();
            if (views.Count == 0)
            {
                ShellViewController.CloseView(Key);
            }
            else
            {
                ShellViewController.OnViewsChanged();
            }
        }
    }

    /// <summary>
    /// Opens and closes the view-first pages (vehicle lookup, vehicle id ...) in the order they were opened.
    /// </summary>
    public static class ShellViewController
    {
        private static readonly List<ShellViewEntry> entries = new List<ShellViewEntry>();

        public static event EventHandler ViewsChanged;

        /// <summary>
        /// Shows the view on the page, opening the page on top when it is not open.
        /// </summary>
        public static ShellViewEntry ShowView(PageKey key, FrameworkElement view)
        {
            var entry = entries.FirstOrDefault(e => e.Key == key);
            if (entry == null)
            {
                entry = new ShellViewEntry(key);
                entries.Add(entry);
            }

            entry.ShowView(view);
            return entry;
        }

        public static ShellViewEntry GetEntry(PageKey key)
        {
            return entries.FirstOrDefault(e => e.Key == key) ?? new ShellViewEntry(key);
        }

        public static IEnumerable<ShellViewEntry> GetEntriesOpen()
        {
            return entries.ToList();
        }

        /// <summary>
        /// Closes the page and every page opened above it.
        /// </summary>
        public static void CloseView(PageKey key)
        {
            var index = entries.FindIndex(e => e.Key == key);
            if (index >= 0)
            {
                entries.RemoveRange(index, entries.Count - index);
                OnViewsChanged();
            }
        }

        internal static void OnViewsChanged()
        {
            ViewsChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
