/*
 * Declares storage and lookup for the data columns of a data entity, including code rules and
 * column events. Columns can be found by id, by name or by code, or through formula, filter and
 * code-rule references. createDataColumn builds a DataColumn from a System.Data.DataRow.
 */
using System.Collections.Generic;
using System.Data;

namespace Pelleren.DataAccess
{
    public interface IDataColumnManager
    {
        bool Insert(DataColumn dataColumn);
        /// <summary>
        /// Update and CheckUpdate both take the edited column together with dcOriginal, so an
        /// implementation receives the before and after values in one call.
        /// </summary>
        bool Update(DataColumn dataColumn, DataColumn dcOriginal);
        bool Delete(string id);
        IList<DataColumn> GetAll(string dataEntityID);
        DataSet GetAllColumn(string dataEntityID);
        DataColumn createDataColumn(System.Data.DataRow dr);
        DataColumn Get(string id);
        string CheckAdd(DataColumn dataColumn);
        string CheckUpdate(DataColumn dataColumn, DataColumn dcOriginal);
        string CheckDelete(string id);
        string GetColumnCodeByName(string dataEntityName, string columnName);
        string GetColumnIDByName(string dataEntityName, string columnName);
        string GetColumnIDByCode(string dataEntityName, string columnCode);
        DataColumn GetByName(string dataEntityName, string columnName);
        /// <summary>
        /// The lookups above are keyed by dataEntityName, but GetByCode is keyed by dataEntityID,
        /// so the two need different identifiers for the same entity.
        /// </summary>
        DataColumn GetByCode(string dataEntityID, string code);
        IList<DataColumn> GetAllForImport(string code);
        IList<DataColumn> GetByFormula(string dataEntityName, DataColumn dataColumn);
        /// <summary>
        /// Takes the same arguments as GetByFormula but returns only a bool instead of a list.
        /// </summary>
        bool GetBySubFormula(string dataEntityName, DataColumn dataColumn);
        IList<DataColumn> GetByFormulaRef(string dataEntityName, string refDataEntityName);
        IList<DataColumn> GetByFilter(string dataEntityName, string columnName);
        IList<DataColumn> GetByCodeRule(string dataEntityName, string columnName);
        IList<DataColumnCodeRule> GetCodeRule(string id);
        DataSet GetAllCodeRule(string dataEntityID);
        bool InsertCodeRule(DataColumnCodeRule codeRule);
        /// <summary>
        /// InsertCodeRule takes a single rule, but DeleteCodeRule takes a dataColumnID, so deletion
        /// works per column and not per rule.
        /// </summary>
        bool DeleteCodeRule(string dataColumnID);
        string GetColumnInfo(string id);
        IList<DataColumn> GetUnUse(string dataEntityID);
        DataColumn GetForMainSubJoin(string MainDataEntityID, string SubDataEntityID);
        bool UsedByFormula(DataColumn dataColumn);
        IList<ColumnEvent> GetColumnEvent(string beid);
    }
}
