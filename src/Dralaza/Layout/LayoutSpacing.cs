/*
 * Class attribute holding a read-only horizontal and vertical spacing pair, set once by a
 * constructor and exposed through getters.
 */
using System;

namespace Dralaza.Layout
{
	[AttributeUsage(AttributeTargets.Class)]
	public class LayoutSpacing : Attribute
	{
		int horizontalSpacing;
		int verticalSpacing;

		public LayoutSpacing(int horizontalSpacing, int verticalSpacing)
		{
			this.horizontalSpacing = horizontalSpacing;
			this.verticalSpacing = verticalSpacing;
		}

		public LayoutSpacing(int spacing) : this(spacing, spacing)
		{}

		/// <summary>
		/// Chains through the one-value constructor, so both spacings become 3.
		/// </summary>
		public LayoutSpacing() : this(3)
		{}

		public int HorizontalSpacing
		{
			get { return horizontalSpacing; }
		}

		public int VerticalSpacing
		{
			get { return verticalSpacing; }
		}
	}
}
