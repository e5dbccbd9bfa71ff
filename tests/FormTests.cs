/*
 * Builds FilterForm, SortForm and ColumnsForm without a main window and sets their controls
 * directly. It checks the filter, sorter or columns each gives back, then sets a value and checks
 * that the controls show it. Leaves and Describe flatten a filter's AndFilter tree into one string
 * that can be compared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace LogViewer.Tests
{
	/// <summary>
	/// The dialogs' own rules: what they build from their controls and how they show a value back.
	/// </summary>
	public class FormTests
	{
		static readonly DateTime Start = new DateTime(2023, 11, 14, 22, 15, 0);

		static IEnumerable<ISingleFilter> Leaves(ISingleFilter filter)
		{
			var and = filter as AndFilter;
			// Nested AndFilters are walked left side first, so the leaves come out left to right.
			return and == null ? new[] { filter } : Leaves(and.Filter1).Concat(Leaves(and.Filter2));
		}

		static string Describe(EventFilter filter)
		{
			return string.Join("; ", Leaves(filter.Filter).Select(f =>
				f is DateFilter ? "date " + ((DateFilter)f).StartDate + " " + ((DateFilter)f).EndDate
				: f is LevelFilter ? "level " + ((LevelFilter)f).Level + " " + ((LevelFilter)f).ShowHigherLevels
				: f.GetType().Name + " " + ((ContentFilter)f).Text + " " + ((ContentFilter)f).CaseSensitive));
		}

		[Fact]
		public void FilterFormBuildsItsFilterFromItsControls()
		{
			using (var form = new FilterForm(null))
			{
				// A new form has no filter set.
				Assert.Null(form.Filter.Filter);
				Dialogs.Control<CheckBox>(form, "cbStartDate").Checked = true;
				// The link handler is private, so reflection calls it. It opens DateTimeForm
				// modally, and Answer sets Start and presses OK from inside that dialog's loop.
				Dialogs.Answer(() => typeof(FilterForm).GetMethod("LnkStartDateLinkClicked", BindingFlags.Instance | BindingFlags.NonPublic)
					.Invoke(form, new object[] { null, null }), dialog =>
				{
					((DateTimeForm)dialog).Date = Start;
					dialog.DialogResult = DialogResult.OK;
				});
				// The link text uses the date dialog's "dd MMM yyyy HH:mm" format.
				Assert.Equal("14 Nov 2023 22:15", Dialogs.Control<LinkLabel>(form, "lnkStartDate").Text);
				Dialogs.Control<RadioButton>(form, "rbOnly").Checked = true;
				Dialogs.Control<ComboBox>(form, "drpLevel").SelectedItem = Level.Error;
				// Index 1 of the content type list yields the StartsWithFilter seen in the
				// expected text.
				Dialogs.Control<ComboBox>(form, "cbContentType").SelectedIndex = 1;
				Dialogs.Control<TextBox>(form, "txtSearch").Text = "Disk";
				Dialogs.Control<CheckBox>(form, "cbCaseSensitive").Checked = true;
				// Only the start date is checked, so the end is DateTime.MaxValue. The leaves come
				// out as date, level and then content.
				Assert.Equal("date " + Start + " " + DateTime.MaxValue + "; level Error False; StartsWithFilter Disk True", Describe(form.Filter));
			}
		}

		[Fact]
		public void FilterFormShowsAFilterBack()
		{
			using (var form = new FilterForm(null))
			{
				var filter = new EventFilter(DateFilter.Between(Start, Start.AddDays(1)));
				filter.AddFilter(new LevelFilter(Level.Warn, false));
				filter.AddFilter(new NotContainsFilter("x"));
				form.Filter = filter;
				Assert.Equal(Describe(filter), Describe(form.Filter));
				// The end link shows Start plus one day in the same format.
				Assert.Equal("15 Nov 2023 22:15", Dialogs.Control<LinkLabel>(form, "lnkEndDate").Text);
				var content = new EventFilter(new ContainsFilter("y"));
				form.Filter = content;
				Assert.Equal(Describe(content), Describe(form.Filter));

				// Null clears the form back to no filter, and the end-date link goes back to
				// "(Date)".
				form.Filter = null;
				Assert.Null(form.Filter.Filter);
				Assert.Equal("(Date)", Dialogs.Control<LinkLabel>(form, "lnkEndDate").Text);
			}
		}

		[Fact]
		public void SortFormShowsASorterAndBuildsItBack()
		{
			using (var form = new SortForm(null))
			{
				var sorter = new EventSorter();
				sorter.AddSorter(new MessageSorter(true, true));
				sorter.AddSorter(new DateSorter());
				form.EventSorter = sorter;
				// MessageSorter shows as index 3 of the first drop-down and its descending flag as
				// the first check box. The third drop-down is enabled once two keys are set.
				Assert.Equal(3, Dialogs.Control<ComboBox>(form, "drpSort1").SelectedIndex);
				Assert.True(Dialogs.Control<CheckBox>(form, "cbSort1").Checked);
				Assert.True(Dialogs.Control<ComboBox>(form, "drpSort3").Enabled);
				Assert.Equal(new[] { "MessageSorter True", "DateSorter False" },
					form.EventSorter.Select(s => s.GetType().Name + " " + s.Descending));
				sorter = new EventSorter();
				sorter.AddSorter(new LevelSorter());
				form.EventSorter = sorter;
				Assert.IsType<LevelSorter>(Assert.Single(form.EventSorter));

				form.EventSorter = null;
				Assert.Empty(form.EventSorter);
				// With no first key, the second drop-down is disabled.
				Assert.False(Dialogs.Control<ComboBox>(form, "drpSort2").Enabled);
			}
		}

		[Fact]
		public void ColumnsFormShowsColumnsAndGivesThemBackWithoutWidths()
		{
			using (var form = new ColumnsForm())
			{
				var columns = new ColumnDetails(Columns.Timestamp | Columns.Ndc);
				columns.SetColumnWidth(Columns.Ndc, 10);
				form.SetColumns(columns);
				Assert.Equal(new object[] { Columns.Timestamp, Columns.Ndc }, Dialogs.Control<CheckedListBox>(form, "lstColumns").CheckedItems.Cast<object>());
				ColumnDetails back = form.GetColumns();
				Assert.Equal(columns.Columns, back.Columns);
				// The width of 10 is not carried back, and the returned column has width 150.
				Assert.Equal(150, back.GetColumnWidth(Columns.Ndc));
			}
		}
	}
}
