/*
 * A UniformGrid that works only as an items panel and rescales its column count by the ratio of
 * MaxColumns to Columns before each measure and arrange pass. Both passes recompute the counts
 * from the current child count. When the computed counts are not positive they fall back to
 * Columns and Rows, and when those are zero as well they use UniformGrid-style rules. Measure
 * gives every cell the size of the largest child; arrange splits the offered space evenly among
 * the cells and places children row by row.
 */
namespace Dorvodor.Hds.Shell.Helper
{
    using System;
    using System.Windows;
    using System.Windows.Controls.Primitives;

    internal class VariableUniformGrid : UniformGrid
    {

        /// <summary>
        /// Results of the last CalcModelRowsColumns call; a value of zero or below means the set
        /// Columns or Rows is used instead.
        /// </summary>
        private int actualRows = 0;
        private int actualColumns = 0;

        public int MaxColumns { get; set; }

        /// <summary>
        /// Scales columns by MaxColumns/Columns. For example, with 12 items, 3 Rows, MaxColumns 6
        /// and Columns 4: 12/3×1.5 = 6 columns and 2 rows. If Columns or Rows is zero, the division
        /// gives infinity or NaN, so no positive count results, and measure and arrange then use
        /// Columns and Rows as set, as they do while MaxColumns is 0.
        /// </summary>
        private void CalcModelRowsColumns()
        {
            var availItems = VisualChildrenCount;
            var ratio = (double)MaxColumns / Columns;

            // Math.Round uses banker's rounding, so 2.5 columns become 2. For example, 10 items
            // with Rows 3 and ratio 1.5 give 10/3×1.5 = 5 columns, and then 2 rows.
            actualColumns = (int)Math.Round(availItems / (double)Rows * ratio, 0);
            actualRows = (int)Math.Ceiling(availItems / (double)actualColumns);
        }
        #region Arrange Overrides

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // Layout fails unless the panel was generated as an ItemsControl's items host.
            if (!IsItemsHost)
            {
                throw new Exception("This container must be used as the ItemsPanel.");
            }

            CalcModelRowsColumns();

            double cellWidth = 0.0;
            double cellHeight = 0.0;
            int childIndex = 0;
            // Computed counts take priority when they are positive; otherwise the set Columns and
            // Rows apply.
            int columns = actualColumns > 0 ? actualColumns : Columns;
            int rows = actualRows > 0 ? actualRows : Rows;
            if (columns > 0 && rows > 0)
            {
                cellWidth = arrangeSize.Width / columns;
                cellHeight = arrangeSize.Height / rows;
            }
            else
            {
                // Only the column count is known, so rows are the child count divided by columns
                // and rounded up: 7 children in 3 columns give 2 rows, then 3 rows.
                if (columns > 0)
                {
                    cellWidth = arrangeSize.Width / columns;
                    rows = base.InternalChildren.Count / columns;
                    if (columns * rows != base.InternalChildren.Count)
                    {
                        rows++;
                    }

                    cellHeight = arrangeSize.Height / rows;
                }
                else if (rows > 0)
                {
                    // Only the row count is known, which mirrors the case above: 7 children in 2
                    // rows give 4 columns.
                    cellHeight = arrangeSize.Height / rows;
                    columns = base.InternalChildren.Count / rows;
                    if (columns * rows != base.InternalChildren.Count)
                    {
                        columns++;
                    }

                    cellWidth = arrangeSize.Width / columns;
                }
                else
                {
                    // Neither count is known, so the grid is near-square. For 5 children the
                    // square root is about 2.24, giving 3 columns; ceil(1.24) = 2 rows of 3 hold 6
                    // cells, which is at least 5, so rows drop to 2.
                    double squareRoot = Math.Sqrt(base.InternalChildren.Count);
                    rows = (columns = (int)Math.Ceiling(squareRoot));
                    double fewerRows = Math.Ceiling(squareRoot - 1.0);
                    if (columns * fewerRows >= base.InternalChildren.Count)
                    {
                        rows = (int)fewerRows;
                    }

                    cellWidth = arrangeSize.Width / columns;
                    cellHeight = arrangeSize.Height / rows;
                }
            }

            foreach (UIElement child in base.InternalChildren)
            {
                // Children fill the grid row by row from the top-left cell: index 7 in 3 columns
                // lands in row 2, column 1.
                int row = childIndex / columns;
                int column = childIndex % columns;
                System.Windows.Controls.Grid.SetColumn(child, column);
                // Each rect starts at the corner of its own cell and covers only that cell.
                double finalWidth = cellWidth;
                double finalHeight = cellHeight;
                child.Arrange(new Rect(column * cellWidth, row * cellHeight, finalWidth, finalHeight));
                childIndex++;
            }

            // Returns the full offered size whatever the cell count.
            return arrangeSize;
        }


        #endregion

        #region Measure Overrides

        protected override Size MeasureOverride(Size constraint)
        {
            if (!IsItemsHost)
            {
                throw new Exception("This container must be used as the ItemsPanel.");
            }

            // Recomputed here as well, so measure and arrange each work from the child count
            // present at that moment.
            CalcModelRowsColumns();

            Size result = default(Size);
            double maxChildHeight = 0.0;
            double maxChildWidth = 0.0;
            double desiredWidth = 0.0;
            double desiredHeight = 0.0;
            // FirstColumn matters here only in deciding whether an extra row is counted.
            int firstColumn = FirstColumn;
            if (base.InternalChildren.Count > 0)
            {
                int columns = actualColumns > 0 ? actualColumns : Columns;
                int rows = actualRows > 0 ? actualRows : Rows;
                int columnsFromFirst = 0;
                int rowsWithOverflow = 0;
                // Uses the same fallbacks as arrange, but with integer ceiling division: 7
                // children and 3 columns give (7+2)/3 = 3 rows.
                if (columns == 0 || rows == 0)
                {
                    if (columns > 0)
                    {
                        rows = (base.InternalChildren.Count + (columns - 1)) / columns;
                    }
                    else if (rows > 0)
                    {
                        columns = (base.InternalChildren.Count + (rows - 1)) / rows;
                    }
                    else
                    {
                        // With no counts the grid is a square of side ceil(sqrt(count)); 5
                        // children give 3 by 3, and unlike in arrange the rows are not reduced.
                        rows = columns = (int)Math.Ceiling(Math.Sqrt(base.InternalChildren.Count));
                    }
                }

                columnsFromFirst = columns - firstColumn;
                rowsWithOverflow = rows;
                // Adds a row when the leading empty cells push children past the grid: 3 columns,
                // 2 rows, 6 children and FirstColumn 1 need 7 cells, so the grid gets 3 rows.
                if (rowsWithOverflow * columns < base.InternalChildren.Count + firstColumn)
                {
                    rowsWithOverflow++;
                }

                foreach (UIElement child in base.InternalChildren)
                {
                    // Each child is measured against the whole constraint, not a share of it, and
                    // the largest desired width and height set the size of every cell.
                    child.Measure(constraint);
                    Size desiredSize = child.DesiredSize;
                    if (maxChildHeight < desiredSize.Height)
                    {
                        maxChildHeight = desiredSize.Height;
                    }

                    if (maxChildWidth < desiredSize.Width)
                    {
                        maxChildWidth = desiredSize.Width;
                    }
                }

                // Desired size is the cell count times the largest child; 4 columns of children up
                // to 50 wide want a width of 200.
                desiredWidth = maxChildWidth * columns;
                desiredHeight = maxChildHeight * rowsWithOverflow;
                // The result is clamped to a finite constraint; an infinite constraint passes the
                // desired size through unchanged.
                if (double.IsInfinity(constraint.Width) == false && desiredWidth > constraint.Width)
                {
                    result.Width = constraint.Width;
                }
                else
                {
                    result.Width = desiredWidth;
                }

                if (double.IsInfinity(constraint.Height) == false && desiredHeight > constraint.Height)
                {
                    result.Height = constraint.Height;
                    return result;
                }

                result.Height = desiredHeight;
                return result;
            }

            // With no children the result stays 0 by 0.
            return result;
        }
        #endregion
    }
}
