namespace Dorvodor.Hds.Shell.Helper
{
    using System;
    using System.Windows;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// Uniform grid whose arrangement can scale its columns by MaxColumns. It works only as an
    /// ItemsPanel.
    /// </summary>
    internal class VariableUniformGrid : UniformGrid
    {

        private int actualRows = 0;
        private int actualColumns = 0;

        public int MaxColumns { get; set; }

        /// <summary>
        /// Scales columns by MaxColumns/Columns. For example, with 12 items, 3 Rows, MaxColumns 6
        /// and Columns 4: 12/3×1.5 = 6 columns and 2 rows. If Columns or Rows is zero, the division
        /// gives infinity or NaN.
        /// </summary>
        private void CalcModelRowsColumns()
        {
            var availItems = VisualChildrenCount;
            var ratio = (double)MaxColumns / Columns;

            actualColumns = (int)Math.Round(availItems / (double)Rows * ratio, 0);
            actualRows = (int)Math.Ceiling(availItems / (double)actualColumns);
        }
        #region Arrange Overrides

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            if (!IsItemsHost)
            {
                // Children come only from the items host, so direct use is refused.
                throw new Exception("This container must be used as the ItemsPanel.");
            }

            CalcModelRowsColumns();

            double num = 0.0;
            double num2 = 0.0;
            int value = 0;
            int cachedInt = Columns;
            int cachedInt2 = Rows;
            if (cachedInt > 0 && cachedInt2 > 0)
            {
                num = arrangeSize.Width / cachedInt;
                num2 = arrangeSize.Height / cachedInt2;
            }
            else
            {
                // If only Columns is set, Rows is the item count divided by it, rounded up. For
                // example, 7 items in 3 columns gives 3 rows.
                if (cachedInt > 0)
                {
                    num = arrangeSize.Width / cachedInt;
                    cachedInt2 = base.InternalChildren.Count / cachedInt;
                    if (cachedInt * cachedInt2 != base.InternalChildren.Count)
                    {
                        cachedInt2++;
                    }
                }
                else if (cachedInt2 > 0)
                {
                    num2 = arrangeSize.Height / cachedInt2;
                    cachedInt = base.InternalChildren.Count / cachedInt2;
                    if (cachedInt * cachedInt2 != base.InternalChildren.Count)
                    {
                        cachedInt++;
                    }
                }
                else
                {
                    // If neither is set, the grid is close to square. For example, 5 items:
                    // √5≈2.24 gives 3 columns; 3×2 ≥ 5, so 2 rows.
                    double num3 = Math.Sqrt(base.InternalChildren.Count);
                    cachedInt2 = (cachedInt = (int)Math.Ceiling(num3));
                    double num4 = Math.Ceiling(num3 - 1.0);
                    if (cachedInt * num4 >= base.InternalChildren.Count)
                    {
                        cachedInt2 = (int)num4;
                    }

                    num = arrangeSize.Width / cachedInt;
                    num2 = arrangeSize.Height / cachedInt2;
                }
            }

            foreach (UIElement uIElement in base.InternalChildren)
            {
                // Items fill row by row, left to right.
                int row = value / cachedInt;
                int column = value % cachedInt;
                System.Windows.Controls.Grid.SetColumn(uIElement, column);
                // Each rect starts at the corner of its own cell and covers only that cell.
                double finalWidth = num;
                double finalHeight = num2;
                uIElement.Arrange(new Rect(column * num, row * num2, finalWidth, finalHeight));
                value++;
            }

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

            CalcModelRowsColumns();

            Size result = default(Size);
            double num = 0.0;
            double num2 = 0.0;
            double num3 = 0.0;
            double num4 = 0.0;
            int cachedInt = FirstColumn;
            if (base.InternalChildren.Count > 0)
            {
                int cachedInt2 = Columns;
                int cachedInt3 = Rows;
                int num5 = 0;
                int num6 = 0;
                if (cachedInt2 == 0 || cachedInt3 == 0)
                {
                    if (cachedInt2 > 0)
                    {
                        // Integer ceiling division. For example, 7 items in 3 columns gives
                        // (7+2)/3 = 3 rows.
                        cachedInt3 = (base.InternalChildren.Count + (cachedInt2 - 1)) / cachedInt2;
                    }
                    else if (cachedInt3 > 0)
                    {
                        cachedInt2 = (base.InternalChildren.Count + (cachedInt3 - 1)) / cachedInt3;
                    }
                    else
                    {
                        cachedInt3 = cachedInt2 = (int)Math.Ceiling(Math.Sqrt(base.InternalChildren.Count));
                    }
                }

                num5 = cachedInt2 - cachedInt;
                num6 = cachedInt3;
                // FirstColumn leaves empty leading cells. One extra row is counted if the items
                // overflow.
                if (num6 * cachedInt2 < base.InternalChildren.Count + cachedInt)
                {
                    num6++;
                }

                // Every child is measured against the full constraint. The largest desired width
                // and height then set a uniform cell size.
                foreach (UIElement uIElement in base.InternalChildren)
                {
                    uIElement.Measure(constraint);
                    Size desiredSize = uIElement.DesiredSize;
                    if (num < desiredSize.Height)
                    {
                        num = desiredSize.Height;
                    }

                    if (num2 < desiredSize.Width)
                    {
                        num2 = desiredSize.Width;
                    }
                }

                num3 = num2 * cachedInt2;
                num4 = num * num6;
                // Clamps to a finite constraint only. An infinite constraint returns the natural
                // size.
                if (double.IsInfinity(constraint.Width) == false && num3 > constraint.Width)
                {
                    result.Width = constraint.Width;
                }
                else
                {
                    result.Width = num3;
                }

                if (double.IsInfinity(constraint.Height) == false && num4 > constraint.Height)
                {
                    result.Height = constraint.Height;
                    return result;
                }

                result.Height = num4;
                return result;
            }

            return result;
        }
        #endregion
    }
}
