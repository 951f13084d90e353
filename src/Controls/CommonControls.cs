/*
 * Shared helpers for the plug-in's list and text-button controls: a comparer that orders list rows
 * newest first by the text of their third column, and mouse handlers that recolor a text button
 * while it is hovered and pressed.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using MelreRo.FenneVex.Common;

namespace MelreRo.FenneVex.Plugin.Cash.Controls
{
    /// <summary>
    /// 键盘样式动作
    /// </summary>
    public delegate void KeyboardStyleAction(int action);

    /// <summary>
    /// 结算列表排序：按结算时间倒序
    /// </summary>
    public class ListViewItemComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            string xKey = GetKey(x as ListViewItem);
            string yKey = GetKey(y as ListViewItem);
            // The arguments are swapped to sort descending; the comparison is ordinal on text, so
            // it follows time order only when every row writes its time in the same fixed-width
            // form, and rows with no key go last.
            return string.CompareOrdinal(yKey, xKey);
        }

        private static string GetKey(ListViewItem item)
        {
            if (item == null)
            {
                return null;
            }
            return item.SubItems.Count >= 3 ? item.SubItems[2].Text : item.Text;
        }
    }

    /// <summary>
    /// 文字按钮通用样式
    /// </summary>
    public static class ControlCommStyle
    {
        public static void ControlMouseEnter(object sender, EventArgs e)
        {
            SetForeColor(sender, ColorService.Instance.NormalColor);
        }

        public static void ControlMouseLeave(object sender, EventArgs e)
        {
            SetForeColor(sender, Color.FromArgb(49, 54, 42));
        }

        public static void ControlMouseDown(object sender, MouseEventArgs e)
        {
            SetForeColor(sender, ColorService.Instance.ClickColor);
        }

        public static void ControlMouseUp(object sender, MouseEventArgs e)
        {
            // Release returns to the hover color, not the resting one; the resting color comes
            // back only on MouseLeave.
            SetForeColor(sender, ColorService.Instance.NormalColor);
        }

        private static void SetForeColor(object sender, Color color)
        {
            Control control = sender as Control;
            if (control != null)
            {
                control.ForeColor = color;
            }
        }
    }
}
