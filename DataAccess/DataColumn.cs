/*
 * Describes one column of a data entity: its type and limits, its validation text, an optional
 * reference to another entity's column, and a Value/OldValue pair for current and previous
 * contents.
 */
namespace Pelleren.DataAccess
{
    public class DataColumn
    {
        public string ID { get; set; }
        public string DataEntityID { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// An unset DataType reads VarChar (0).
        /// </summary>
        public DataTypes DataType { get; set; }
        public int MaxLength { get; set; }
        public double MaxValue { get; set; }
        public double MinValue { get; set; }
        public bool AllowNull { get; set; }
        public bool AutoIncrease { get; set; }
        public bool IsUnique { get; set; }
        public bool OnlyDigit { get; set; }
        public bool SysColumn { get; set; }
        /// <summary>
        /// These text settings start as empty strings, while RsEntityCode, RsEntityName,
        /// RsColumnCode and RsDisplayColumnCode start as null; checks must handle both.
        /// </summary>
        public string DateFormat { get; set; } = "";
        public string Formula { get; set; } = "";
        public string RegexExp { get; set; } = "";
        public string RegexDesc { get; set; } = "";
        /// <summary>
        /// Value and OldValue are object, so numbers, dates and strings share them, and readers
        /// must cast.
        /// </summary>
        public object Value { get; set; }
        public object OldValue { get; set; }
        public string RsEntity { get; set; } = "";
        public string RsEntityCode { get; set; }
        public string RsEntityName { get; set; }
        public string RsColumn { get; set; } = "";
        public string RsColumnCode { get; set; }
        public string RsDisplayColumn { get; set; } = "";
        public string RsDisplayColumnCode { get; set; }
        public RSDisplayTypes RsDisplayType { get; set; }
        public bool RsMultiSelect { get; set; }
        public string RSFilter { get; set; } = "";
    }
}
