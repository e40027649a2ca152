/*
 * An IComparer for ListView sorting. It compares one subitem column's text by ordinal comparison,
 * which is culture-insensitive and case-sensitive, and negates the result for descending order.
 * Both arguments must be ListViewItems with enough subitems.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace GaldaRen {
	/// <summary>
	/// リストビューの指定カラムの文字列で比較
	/// </summary>
	public class ClFileComparator : IComparer {
		int  column;
		bool ascending;

		public ClFileComparator(int _column, bool _ascending) {
			column    = _column;
			ascending = _ascending;
		}

		public int Compare(object x, object y) {
			int result = String.Compare(((ListViewItem)x).SubItems[column].Text, ((ListViewItem)y).SubItems[column].Text, StringComparison.Ordinal);
			return ascending ? result : -result;
		}
	}
}
