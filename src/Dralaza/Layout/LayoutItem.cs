/*
 * Places a UserControl's children on a grid that is described by attributes on its fields.
 * DoLayout acts only when the class carries UseAutoLayoutAttribute. It collects the non-public
 * instance fields of Control types that are marked with LayoutItem, creates any control whose
 * field is null, names each control after its field, and sizes it from the attribute's text, em
 * width and line count. It then works out column widths and row heights, places every control,
 * sets the host's client size, and lets a DialogBottomAttribute reset the height.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;

namespace Dralaza.Layout
{
    [AttributeUsage(AttributeTargets.Field)]
    public class LayoutItem : Attribute
    {
        public const string LayoutFont = "Dralaza.LayoutItem.Font";

        /// <summary>
        /// Row, column and order are 1-based grid coordinates, and order lines up several controls
        /// side by side within one cell.
        /// </summary>
        byte row;
        byte column;
        int emWidth;
        int lines;
        byte order;
        string text;

        /// <summary>
        /// Packs row into bits 0-7, column into bits 8-15 and order into bits 16-23, so each slot
        /// gets its own key. For example, row 2, column 1, order 3 gives 2 + 256 + 196608 = 196866.
        /// </summary>
        int encodedPosition { get { return row + (column << 8) + (order << 16); } }

        private static void DecodePosition(int position, ref int row, ref int column, ref int order)
        {
            row = position & 0xff;
            column = (position >> 8) & 0xff;
            order = (position >> 16) & 0xff;
        }

        public string Text { get { return text; } set { text = value; } }
        public int EmWidth { get { return emWidth; } set { emWidth = value; } }
        public int Lines { get { return lines; } set { lines = value; } }

        /// <summary>
        /// When column and order are left out they default to 1, which is the first cell and the
        /// first slot.
        /// </summary>
        public LayoutItem(byte row) : this(row, 1) { }
        public LayoutItem(byte row, byte column) : this(row, column, 1) { }
        public LayoutItem(byte row, byte column, byte order) : this()
        {
            this.row = row;
            this.column = column;
            this.order = order;
        }
        private LayoutItem() { }

        public static UserControl DoLayout(UserControl userControl)
        {
            // A class without UseAutoLayoutAttribute is returned with its existing controls
            // untouched.
            if (userControl.GetType().GetCustomAttributes(typeof(UseAutoLayoutAttribute), true).Length == 0)
                return userControl;

            // Existing children are removed so that only the attributed fields are placed. The
            // graphics object is used to measure text and is disposed in the finally block.
            userControl.Controls.Clear();
            Dictionary<int, FieldInfo> dictionary = new Dictionary<int, FieldInfo>();
            int maxCol = -1;
            int maxRow = -1; 
            int maxOrder = 0;
            Graphics graphics = userControl.CreateGraphics();

            try
            {
                // Only private, protected and internal instance fields are examined, so public
                // control fields are not laid out.
                FieldInfo[] fieldInfos = userControl.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (var fieldInfo in fieldInfos)
                {
                    if (fieldInfo.FieldType.IsSubclassOf(typeof(Control)))
                    {
                        LayoutItem[] layouts = (LayoutItem[])fieldInfo.GetCustomAttributes(typeof(LayoutItem), true);
                        if (layouts.Length > 0)
                        {
                            int row = layouts[0].row;
                            int col = layouts[0].column;
                            int order = layouts[0].order;

                            maxRow = row > maxRow ? row : maxRow;
                            maxCol = col > maxCol ? col : maxCol;
                            maxOrder = order > maxOrder ? order : maxOrder;
                            // Add throws if two fields share the same row, column and order, so
                            // every slot must be unique.
                            dictionary.Add(layouts[0].encodedPosition, fieldInfo);

                            string testString = string.Empty;
                            Control control = (Control)fieldInfo.GetValue(userControl);
                            if (null == control)
                            {
                                // A null field is filled with an instance from the type's public
                                // parameterless constructor and written back, so the later reads
                                // of the field find it.
                                ConstructorInfo constructor = fieldInfo.FieldType.GetConstructor(new Type[0]);
                                control = (Control)constructor.Invoke(null);
                                fieldInfo.SetValue(userControl, control);
                            }

                            // The field name becomes the control's Name, which is how DialogExtent
                            // and the stretch attributes find the control.
                            control.Name = fieldInfo.Name;

                            // A font stored in the call context under LayoutFont replaces each
                            // control's font before the control is measured.
                            Font font = (Font)System.Runtime.Remoting.Messaging.CallContext.GetData(LayoutFont);
                            if (null != font)
                                control.Font = font;
                                
                            if (null != layouts[0].Text)
                            {
                                testString = layouts[0].Text;
                                // A width of 0 with AutoSize lets the control grow to fit its
                                // text, and that text also becomes the string to measure.
                                control.Width = 0;
                                control.AutoSize = true;
                                control.Text = testString;
                            }
                            userControl.Controls.Add(control);

                            // An em width replaces the text as the string to measure, using that
                            // many capital M characters; EmWidth 10 measures ten Ms.
                            if (layouts[0].EmWidth > 0)
                                testString = new string('M', layouts[0].EmWidth);

                            if (testString != string.Empty)
                            {
                                // The measured width becomes the client width, and the current
                                // client height is kept.
                                int extent = graphics.MeasureString(testString, control.Font).ToSize().Width;
                                control.ClientSize = new Size(extent, control.ClientSize.Height);
                            }

                            // Lines fixes the height at the control's font height times the
                            // count, turning AutoSize off so the height holds.
                            if (layouts[0].Lines > 0)
                            {
                                control.AutoSize = false;
                                control.Height = control.Font.Height * layouts[0].Lines;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (null != graphics) graphics.Dispose();
            }

            if (dictionary.Count > 0)
            {
                int hSpacing = 3;
                int vSpacing = 3;

                // Spacing defaults to 3 pixels in each direction unless the class carries
                // LayoutSpacing, whose first instance supplies both values.
                LayoutSpacing[] spacings = (LayoutSpacing[])userControl.GetType().GetCustomAttributes(typeof(LayoutSpacing), true);
                if (spacings.Length > 0)
                {
                    hSpacing = spacings[0].HorizontalSpacing;
                    vSpacing = spacings[0].VerticalSpacing;
                }

                // create the arrays to hold the widths and heights
                int[,,] widths = new int[maxRow, maxCol, maxOrder];
                int[,,] heights = new int[maxRow, maxCol, maxOrder];
                int[] rowHeight = new int[maxRow];
                int[] tallestOrder = new int[maxRow];
                int[] colWidth = new int[maxCol];

                // load the arrays
                foreach (var item in dictionary)
                {
                    int row = 0;
                    int col = 0;
                    int order = 0;
                    DecodePosition(item.Key, ref row, ref col, ref order);
                    // The 1-based coordinates are turned into array indices. Slots with no control
                    // keep a width and height of 0.
                    row--; col--; order--;

                    FieldInfo field = item.Value;
                    Control control = (Control) field.GetValue(userControl);
                    widths[row, col, order] = control.Width;
                    heights[row, col, order] = control.Height;
                }

                // calculate the column widths
                for (int row = 0; row < maxRow; row++)
                {
                    for (int col = 0; col < maxCol; col++)
                    {
                        // Zero-width cells are skipped; lastOrder keeps the last used order, so
                        // gaps between items add that many spacings.
                        int colSum = 0, lastOrder = 0;
                        for (int order = 0; order < maxOrder; order++)
                        {
                            int width = widths[row, col, order];
                            if (width > 0)
                            {
                                colSum += width;
                                lastOrder = order;
                            }
                        }
                        // For example, widths 50 at order index 0 and 30 at index 2 with spacing 3
                        // give 80 + 2*3 = 86. Each column keeps its widest value over all rows.
                        colSum += lastOrder * hSpacing;
                        colWidth[col] = colSum > colWidth[col] ? colSum : colWidth[col];
                    }
                }

                // calculate locations
                int[,,] locationsH = new int[maxRow, maxCol, maxOrder];
                for (int row = 0; row < maxRow; row++)
                {
                    // Every row starts at the left margin and steps by the shared column widths,
                    // so columns line up across rows. Inside a cell each slot advances by its
                    // width plus spacing, so an empty slot still adds one spacing.
                    int rowPos = hSpacing;
                    for (int col = 0; col < maxCol; col++)
                    {
                        int colPos = rowPos;
                        for (int order = 0; order < maxOrder; order++)
                        {
                            int height = heights[row, col, order];
                            int width = widths[row, col, order];
                            // The row height is the tallest control in that row, across all
                            // columns and orders.
                            rowHeight[row] = height > rowHeight[row] ? height : rowHeight[row];
                            locationsH[row, col, order] = colPos;
                            colPos += width + hSpacing;
                        }
                        rowPos += colWidth[col] + hSpacing;
                    }
                }

                // calculate the vertical locations
                int[] locationsV = new int[maxRow];
                int nextV = 0;
                for (int row = 0; row < maxRow; row++)
                {
                    // Each row is preceded by one vertical spacing, and nextV ends at the bottom
                    // of the last row.
                    nextV += vSpacing;
                    locationsV[row] = nextV;
                    nextV += rowHeight[row];
                }

                // set the client sizes
                int columnsWidth = 0;
                for (int col = 0; col < maxCol; col++)
                {
                    columnsWidth += hSpacing;
                    columnsWidth += colWidth[col];
                }
                // The width is one spacing before each column plus one after the last, and the
                // height adds a final spacing. For example, one 80-pixel column and one 23-pixel
                // row with spacing 3 give 86 by 29.
                userControl.ClientSize = new Size(columnsWidth + hSpacing, nextV + vSpacing);

                // finally, set control locations
                foreach (var item in dictionary)
                {
                    int row = 0;
                    int col = 0;
                    int order = 0;
                    DecodePosition(item.Key, ref row, ref col, ref order);
                    row--; col--; order--;
                    FieldInfo field = item.Value;
                    Control control = (Control)field.GetValue(userControl);
                    // All controls in a row share the row's top, so controls shorter than the row
                    // are top-aligned.
                    control.Location = new Point(locationsH[row, col, order], locationsV[row]);
                }

                // If the class names a placed child in a DialogBottomAttribute, the height set
                // above is replaced by that child's bottom edge plus vSpacing.
                DialogExtent.SetBottom(userControl, vSpacing);
            }

            return userControl;
        }
    }
}
