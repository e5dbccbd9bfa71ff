/*
 * Records which log columns are shown, as a bit mask of Columns values combined with bitwise
 * operators, and how wide each column is, preferring a per-instance width over a shared default.
 */
using System;
using System.Collections.Generic;

namespace LogViewer
{
    public class ColumnDetails
    {
        private readonly IDictionary<Columns, int> columnWidth = new Dictionary<Columns, int>();
        private static readonly IDictionary<Columns, int> defaultColumnWidth;

        static ColumnDetails()
        {
            defaultColumnWidth = new Dictionary<Columns, int>();
            defaultColumnWidth[Columns.Timestamp] = 120;
            defaultColumnWidth[Columns.Level] = 50;
            defaultColumnWidth[Columns.Message] = 320;
            defaultColumnWidth[Columns.Source] = 320;
            defaultColumnWidth[Columns.StackTrace] = 320;
            defaultColumnWidth[Columns.Thread] = 175;
            defaultColumnWidth[Columns.Ndc] = 150;
        }

        public ColumnDetails()
        {
        }

        public ColumnDetails(Columns c)
        {
            Columns = c;
        }

        /// <summary>
        /// Copies only the mask; the copy's width table starts empty, so it reports default widths.
        /// </summary>
        public ColumnDetails(ColumnDetails c)
        {
            Columns = c.Columns;
        }

        public Columns Columns
        { get; set; }

        public void AddColumn(Columns c)
        {
            Columns |= c;
        }

        public void RemoveColumn(Columns c)
        {
            // Clears only c's bits; removing an absent column leaves the mask unchanged.
            Columns &= ~c;
        }

        public Boolean IncludesColumn(Columns c)
        {
            // True only when every bit of c is set, so a zero-valued c always yields true.
            return ((Columns & c) == c);
        }

        public int GetColumnWidth(Columns c)
        {
            // Override, then shared default, then 0: Level with no override gives 50; after
            // SetColumnWidth(Level, 80) it gives 80.
            if (!columnWidth.ContainsKey(c))
            {
                if (!defaultColumnWidth.ContainsKey(c))
                    return 0;
                else
                    return defaultColumnWidth[c];
            }
            return columnWidth[c];
        }

        public void SetColumnWidth(Columns c, int w)
        {
            columnWidth[c] = w;
        }
    }
}
