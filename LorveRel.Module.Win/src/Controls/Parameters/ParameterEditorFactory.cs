/*
 * Maps each parameter type to the editor class that handles it and builds a new editor for a given
 * parameter by reflection.
 */
namespace LorveRel.Module.Win.Controls.Parameters {
    using System;
    using System.Collections.Generic;
    using LorveRel.Module.BusinessObjects;

    internal class ParameterEditorFactory {
        /// <summary>
        /// Decimal and Integer share NumericParameterEditor, Other maps to the object lookup, and
        /// PredefinedList maps to the fixed-value drop-down.
        /// </summary>
        static readonly Dictionary<SpreadsheetReportParameter.SpreadsheetReportParameterType, Type> editorTypes = new Dictionary<SpreadsheetReportParameter.SpreadsheetReportParameterType, Type> {
            { SpreadsheetReportParameter.SpreadsheetReportParameterType.Boolean, typeof(BooleanParameterEditor) },
            { SpreadsheetReportParameter.SpreadsheetReportParameterType.DateTime, typeof(DateTimeParameterEditor) },
            { SpreadsheetReportParameter.SpreadsheetReportParameterType.Decimal, typeof(NumericParameterEditor) },
            { SpreadsheetReportParameter.SpreadsheetReportParameterType.Integer, typeof(NumericParameterEditor) },
            { SpreadsheetReportParameter.SpreadsheetReportParameterType.String, typeof(StringParameterEditor) },
            { SpreadsheetReportParameter.SpreadsheetReportParameterType.Other, typeof(LookupParameterEditor) },
            { SpreadsheetReportParameter.SpreadsheetReportParameterType.PredefinedList, typeof(CustomValuesParameterEditor) },
        };

        public static ParameterEditor CreateEditor(SpreadsheetReportParameter parameter) {
            // A parameter type missing from the map throws KeyNotFoundException here.
            Type editorType = editorTypes[parameter.ParameterType];
            // Activator passes the parameter to a public constructor that takes it, so every
            // mapped editor class needs one.
            ParameterEditor result = (ParameterEditor)Activator.CreateInstance(editorType, parameter);
            return result;
        }
    }
}
