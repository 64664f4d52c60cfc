/*
 * Builds a FilterPanel with seven columns and registers an editor type and its settings for each
 * value type. It adds a filter of two groups, with conditions of every kind, and compares the
 * query the panel generates against one expected string. The expected string shows how values are
 * quoted and escaped, and how a column's extra value adds a condition of its own.
 */
using System;
using System.Collections.Generic;
using Advanced.Types;
using ServiceTool.Controls;
using ServiceTool.TransferObjects;
using Xunit;

namespace ServiceTool.Tests
{
    /// <summary>
    /// A filter built into the panel as the new-filter dialog builds a stored one, turned into the
    /// query text the maintenance grids apply.
    /// </summary>
    public class FilterPanelTests
    {
        private static FilterPanel Panel()
        {
            // Each FilterColumn takes a caption, a field name, a value type and a kind. The Drift
            // column also carries (sbyte)127, and the expected query shows that value as an added
            // "<> '127'" condition in the group that uses the column.
            FilterPanel panel = new FilterPanel(new List<FilterColumn>
            {
                new FilterColumn("Zone", "Zone", typeof(ZoneTO), typeof(int)),
                new FilterColumn("Description", "Description", typeof(string), typeof(string)),
                new FilterColumn("Device Type", "BaseMeasurement", typeof(BaseMeasurementTypeTO), typeof(List<>)),
                new FilterColumn("Value", "UnitlessValue", typeof(ValueTO), typeof(decimal)),
                new FilterColumn("Drift", "PercentageDrift", typeof(PercentageDriftTO), typeof(int), (object)(sbyte)127),
                new FilterColumn("Enabled", "Enabled", typeof(bool), typeof(bool)),
                new FilterColumn("Logged", "Date", typeof(DateTime), typeof(DateTime)),
            });
            // The trailing arguments are handed to the editor, such as a range of 1 to 9999, a
            // step of 1 and the "D" format for zones.
            panel.RegisterValueType(typeof(ZoneTO), typeof(IntegerEdit), 1, 9999, 1, "D");
            panel.RegisterValueType(typeof(string), typeof(DevExpress.XtraEditors.TextEdit), "<enter text>");
            panel.RegisterValueType(typeof(BaseMeasurementTypeTO), typeof(DevExpress.XtraEditors.ComboBoxEdit), new List<IndexedValue> { new IndexedValue(1, "Detector"), new IndexedValue(5, "Sounder") });
            panel.RegisterValueType(typeof(ValueTO), typeof(DecimalEdit), 0, "F");
            panel.RegisterValueType(typeof(PercentageDriftTO), typeof(IntegerEdit), -100, 100, 0, "D");
            panel.RegisterValueType(typeof(bool), typeof(DevExpress.XtraEditors.CheckEdit), true);
            panel.RegisterValueType(typeof(DateTime), typeof(DevExpress.XtraEditors.DateEdit), DateTime.Now.Date, "d", "d");
            return panel;
        }

        private static FilterCondition Condition(FilterPanel panel, string column, string operand, Action<FilterCondition> value)
        {
            FilterCondition condition = new FilterCondition();
            // Columns are looked up by field name, not by caption, so "PercentageDrift" finds the
            // column captioned "Drift". The found column and operand are copied into the
            // condition.
            condition.Column = new FilterColumn(panel.FindColumn(column));
            condition.Operand = new FilterOperand(panel.FindOperand(operand));
            // Marks the index, integer and float values as unset before the lambda fills in the
            // one value the column uses.
            condition.ValueIndex = -1;
            condition.ValueInteger = int.MinValue;
            condition.ValueFloat = -1;
            value(condition);
            return condition;
        }

        [Fact]
        public void GroupsAndConditionsOfEachTypeMakeTheQuery()
        {
            FilterPanel panel = Panel();
            DateTime logged = new DateTime(2026, 3, 1);
            FilterFilter filter = new FilterFilter();

            FilterGroup first = new FilterGroup { LogicalOperand = new FilterOperand(panel.FindOperand("AND")) };
            first.Conditions.Add(Condition(panel, "Zone", ">=", c => c.ValueString = "5"));
            first.Conditions.Add(Condition(panel, "Description", "NOT LIKE", c => c.ValueString = "O'Neil"));
            first.Conditions.Add(Condition(panel, "PercentageDrift", ">", c => c.ValueString = "10"));
            filter.Groups.Add(first);
            filter.Operands.Add(new FilterOperand(panel.FindOperand("OR")));

            FilterGroup second = new FilterGroup { LogicalOperand = new FilterOperand(panel.FindOperand("OR")) };
            second.Conditions.Add(Condition(panel, "BaseMeasurement", "LIKE", c => c.ValueString = "5"));
            second.Conditions.Add(Condition(panel, "UnitlessValue", "<", c => c.ValueFloat = 2.5m));
            second.Conditions.Add(Condition(panel, "Enabled", "=", c => c.ValueBool = false));
            // The operand is found with its surrounding spaces and written out unchanged, which
            // gives the doubled spaces around >= in the expected query.
            second.Conditions.Add(Condition(panel, "Date", " >= ", c => c.ValueDateTime = logged));
            filter.Groups.Add(second);

            panel.AddFilter(filter);

            // Each group is bracketed, with its conditions joined by the group's operand, and the
            // groups are joined by the filter's operands. Integers, decimals and booleans go in
            // bare. Text and list values are quoted, and the embedded quote in O'Neil is doubled.
            // The date is written in sortable form with a T separator.
            Assert.Equal("([Zone] >= 5 AND [Description] NOT LIKE 'O''Neil' AND [PercentageDrift] > 10 AND [PercentageDrift] <> '127')"
                + " OR ([BaseMeasurement] LIKE '5' OR [UnitlessValue] < 2.5 OR [Enabled] = False OR [Date]  >=  '2026-03-01T00:00:00')",
                panel.GenerateFilterQuery());
        }
    }
}
