using System;
using System.Collections.Generic;
using System.Linq;
using GUI.Params;
using Tools;

namespace ZenreRo
{
    /// <summary>
    /// Factory helpers that build the four search tabs; each passes the button count from the
    /// supplied list, so the list must be complete before the call.
    /// </summary>
    internal static class CreateParamsTab
    {
        /// <summary>
        /// for PN
        /// </summary>
        /// <param name="x_onRefresh">Action performed when the button refresher is pressed</param>
        /// <param name="x_paramsButton">used for button use in the param</param>
        /// <param name="x_paramsFilter">filter parameters</param>
        /// <param name="x_paramsSqlList">sqlList parameters</param>
        /// <param name="x_onSizeChange">Action performed when the tab is resized</param>
        public static ParamsTab ParamsPN(Action x_onRefresh, List<STParamsButton> x_paramsButton, FilterParameters x_paramsFilter, SqlListParameters x_paramsSqlList, Func<bool> x_onSizeChange, Action x_onRadioButtonChanged)
        {
            // Only the part number tab gets radio button choices and a radio change callback; an
            // entry like "Design;Checked" holds two states joined by a semicolon and is passed
            // through as one choice.
            return new ParamsTab(x_paramsFilter, x_paramsSqlList, x_paramsButton, "Find Part Number", "PN", x_paramsButton.Count, x_onRefresh, x_onSizeChange,
                                 new string[] { "All", "Design;Checked", "Stock", "Quality" }, x_onRadioButtonChanged);
        }

        /// <summary>
        /// for MPN
        /// </summary>
        /// <param name="x_onRefresh">Action performed when the button refresher is pressed</param>
        /// <param name="x_paramsButton">used for button use in the param</param>
        /// <param name="x_paramsFilter">filter parameters</param>
        /// <param name="x_paramsSqlList">sqlList parameters</param>
        /// /// <param name="x_onSizeChange">Action performed when the tab is resized</param>
        public static ParamsTab ParamsMPN(Action x_onRefresh, List<STParamsButton> x_paramsButton, FilterParameters x_paramsFilter, SqlListParameters x_paramsSqlList, Func<bool> x_onSizeChange)
        {
            // The same constructor without radio choices, so the manufacturer part tab shows no
            // radio selector.
            return new ParamsTab(x_paramsFilter, x_paramsSqlList, x_paramsButton, "Find Manufacturer Part Number", "MPN", x_paramsButton.Count, x_onRefresh, x_onSizeChange);
        }

        /// <summary>
        /// For Case
        /// </summary>
        /// <param name="x_onRefresh">Action performed when the button refresher is pressed</param>
        /// <param name="x_paramsButton">used for button use in the param</param>
        /// <param name="x_paramsFilter">filter parameters</param>
        /// <param name="x_paramsSqlList">sqlList parameters</param>
        /// /// <param name="x_onSizeChange">Action performed when the tab is resized</param>
        public static ParamsTab ParamsCase(Action x_onRefresh, List<STParamsButton> x_paramsButton, FilterParameters x_paramsFilter, SqlListParameters x_paramsSqlList, Func<bool> x_onSizeChange)
        {
            // Footprint search tab; the button count is read from the list at call time, so
            // buttons added afterwards are not counted.
            return new ParamsTab(x_paramsFilter, x_paramsSqlList, x_paramsButton, "Find Case/Footprint", "Case", x_paramsButton.Count, x_onRefresh, x_onSizeChange);
        }

        /// <summary>
        /// For PCBAssembly
        /// </summary>
        /// <param name="x_onRefresh">Action performed when the button refresher is pressed</param>
        /// <param name="x_paramsButton">used for button use in the param</param>
        /// <param name="x_paramsFilter">filter parameters</param>
        /// <param name="x_paramsSqlList">sqlList parameters</param>
        /// /// <param name="x_onSizeChange">Action performed when the tab is resized</param>
        public static ParamsTab ParamsPCBA(Action x_onRefresh, List<STParamsButton> x_paramsButton, FilterParameters x_paramsFilter, SqlListParameters x_paramsSqlList, Func<bool> x_onSizeChange)
        {
            // Assembled board search tab, built like the manufacturer part and footprint tabs with
            // no radio choices.
            return new ParamsTab(x_paramsFilter, x_paramsSqlList, x_paramsButton, "Find PCBA", "PCBA", x_paramsButton.Count, x_onRefresh, x_onSizeChange);
        }
    }
}
