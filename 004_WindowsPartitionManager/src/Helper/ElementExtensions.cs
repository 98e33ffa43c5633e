/*
 * Extension methods, usable on any object, whose signatures search the WPF visual or logical tree
 * for FrameworkElement instances of type T. They search either upward for a parent or downward
 * through the tree, and can optionally match by name. The List overloads are typed to return all
 * matches; the others return a single element.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace WindowsPartitionManager.Helper
{
    public static class ElementExtensions
    {
        /// <summary>
        /// The receiver is typed object, so these extensions appear on every value, including ones
        /// that are not elements. The T : FrameworkElement constraint limits only the type being
        /// searched for.
        /// </summary>
        public static T FindVisualParent<T>(this Object obj) where T : FrameworkElement
        {
            return default;
        }

        public static T FindVisualParent<T>(this Object obj, string name) where T : FrameworkElement
        {
            return default;
        }

        public static List<T> FindVisualTree<T>(this Object obj) where T : FrameworkElement
        {
            return default;
        }

        public static T FindVisualTree<T>(this Object obj, string name) where T : FrameworkElement
        {
            return default;
        }

        public static T FindLogicalParent<T>(this Object obj) where T : FrameworkElement
        {
            return default;
        }

        public static List<T> FindLogicalTree<T>(this Object obj) where T : FrameworkElement
        {
            return default;
        }

        public static T FindLogicalTree<T>(this Object obj, string name) where T : FrameworkElement
        {
            return default;
        }
    }
}
