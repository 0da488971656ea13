/*
 * Exposes the data-column business operations by wrapping the data-access object that
 * BusinessFactory supplies in the field dc. Most methods pass their arguments straight to dc and
 * return its result unchanged, so nulls and exceptions surface exactly as dc produces them. A few
 * methods add filtering of their own: they fetch the entity's full column list through dc.GetAll
 * and prune it in place, walking from the end so removals never shift indices still to be visited.
 * GetDataEntityRefColumn is static and builds a reference column by creating its own instance and
 * looking up two columns by name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelleren.DataAccess;
using DataColumn = Pelleren.DataAccess.DataColumn;
using DataRow = System.Data.DataRow;

namespace Pelleren.Business
{
    /// <summary>
    /// 该类主要处理数据列的业务逻辑.
    /// 如数据列的增、删、查、改等 操作及其他 数据列的其他应用的逻辑处理.
    /// </summary>
    public class DataColumnManager
    {
        /// <summary>
        /// Assigned when each instance is constructed, so every DataColumnManager holds its own dc;
        /// the class keeps no other state and does no caching of columns.
        /// </summary>
        private IDataColumnManager dc = BusinessFactory.CreateDataColumnManager();

        /// <summary>
        /// 向数据列表中插入数据列.
        /// </summary>
        /// <param name="dataColumn">要插入的数据列</param>
        /// <returns>是否插入成功</returns>
        public bool Insert(DataColumn dataColumn)
        {
            // Insert does not call CheckAdd, so a caller that wants validation must call CheckAdd
            // first and act on the string it returns.
            return dc.Insert(dataColumn);
        }

        /// <summary>
        /// 更改数据列表中的数据列.
        /// </summary>
        /// <param name="dataColumn">要更新的数据列</param>
        /// <param name="dcOriginal">数据列原对象</param>
        /// <returns>是否更新成功</returns>
        public bool Update(DataColumn dataColumn, DataColumn dcOriginal)
        {
            // Likewise Update does not run CheckUpdate; both the new and the original column
            // object are handed to dc.
            return dc.Update(dataColumn,dcOriginal);
        }

        /// <summary>
        /// 删除数据列表中的指定的数据列.
        /// </summary>
        /// <param name="id">要删除的数据列的ID</param>
        /// <returns>是否删除成功</returns>
        public bool Delete(string id)
        {
            // Delete does not run CheckDelete, so any pre-delete check is up to the caller.
            return dc.Delete(id);
        }

        /// <summary>
        /// 取得指定的数据实体的所有数据列.
        /// </summary>
        /// <param name="dataEntityID">数据实体的ID</param>
        /// <returns>数据列集合</returns>
        public IList<DataColumn> GetAll(string dataEntityID)
        {
            // The filtering methods below call RemoveAt on the list dc.GetAll returns, so that
            // list must be modifiable.
            return dc.GetAll(dataEntityID);
        }

        /// <summary>
        /// 取得指定的数据实体的所有数据列.
        /// </summary>
        /// <param name="dataEntityID">数据实体的ID</param>
        /// <returns>数据列集合</returns>
        public DataSet GetAllColumn(string dataEntityID)
        {
            // Returns dc's DataSet form of the entity's columns rather than the object list that
            // GetAll gives.
            return dc.GetAllColumn(dataEntityID);
        }

        /// <summary>
        /// 转换数据库中的DataRow为字段列对象.
        /// </summary>
        /// <param name="dr">数据库中的DataRow</param>
        /// <returns>字段列对象</returns>
        public DataColumn createDataColumn(DataRow dr)
        {
            return dc.createDataColumn(dr);
        }

        /// <summary>
        /// 取得指定的数据实体的可排序列(过滤掉二进制、大字符串、BLOB型的列).
        /// </summary>
        /// <param name="dataEntityID">数据实体的ID</param>
        /// <returns>数据列集合</returns>
        public IList<DataColumn> GetAllGroupable(string dataEntityID)
        {
            // Starts from every column of the entity and strips those that are not kept for
            // grouping; if dc.GetAll returns null, reading Count throws NullReferenceException.
            IList<DataColumn> lstDC = dc.GetAll(dataEntityID);
            // Iterates backwards because removing index i only shifts items that were already
            // visited. Example: [Text, Blob, Int, Binary] removes Binary at i=3, then Blob at i=1,
            // leaving [Text, Int]; a forward loop would skip the item that slides into a removed
            // slot.
            for (int i = lstDC.Count - 1; i >= 0; i--)
            {
                // Boolean columns are dropped along with Blob, LargeString and Binary. A Ref
                // column survives only if RsEntity is not equal to "" and RsMultiSelect is false;
                // an RsEntity that is null does not equal "" and is therefore kept.
                if (lstDC[i].DataType == DataTypes.Blob || lstDC[i].DataType == DataTypes.LargeString ||
                    lstDC[i].DataType == DataTypes.Binary || lstDC[i].DataType == DataTypes.Boolean)
                {
                    lstDC.RemoveAt(i);
                }
                else if (lstDC[i].DataType == DataTypes.Ref)
                    if (lstDC[i].RsEntity == "" || lstDC[i].RsMultiSelect) lstDC.RemoveAt(i);
            }
            // The result is the same list object dc.GetAll produced, now shortened; with no
            // columns it comes back empty.
            return lstDC;
        }
        
        /// <summary>
        /// 取得指定的数据实体可以做关联查询的列(主要是取唯一索引的列).
        /// </summary>
        /// <param name="dataEntityID">数据实体的ID</param>
        /// <returns>数据列集合</returns>
        public IList<DataColumn> GetColumnForRelation(string dataEntityID)
        {
            // Same backward pruning as GetAllGroupable, here keeping only columns whose IsUnique
            // is true.
            IList<DataColumn> lstDC = dc.GetAll(dataEntityID);
            for (int i = lstDC.Count - 1; i >= 0; i--)
            {
                if (!lstDC[i].IsUnique)
                {
                    lstDC.RemoveAt(i);
                }
            }
            return lstDC;
        }

        /// <summary>
        /// 取得指定的数据实体可以做主表关联查询的列(过滤掉ID列).
        /// </summary>
        /// <param name="dataEntityID">数据实体的ID</param>
        /// <returns>数据列集合</returns>
        public IList<DataColumn> GetColumnForRelationSub(string dataEntityID)
        {
            IList<DataColumn> lstDC = dc.GetAll(dataEntityID);
            for (int i = lstDC.Count - 1; i >= 0; i--)
            {
                // The comparison ignores case, so codes "id", "ID" and "Id" are all removed; a
                // column whose Code is null makes Equals throw.
                if (lstDC[i].Code.Equals("id", StringComparison.OrdinalIgnoreCase))
                {
                    lstDC.RemoveAt(i);
                }
            }
            return lstDC;
        }
        
        /// <summary>
        /// 取得指定的数据列.
        /// </summary>
        /// <param name="id">数据列ID</param>
        /// <returns>指定的数据列</returns>
        public DataColumn Get(string id)
        {
            return dc.Get(id);
        }

        /// <summary>
        /// 向数据列插入数据列前,检查是否正确对象.
        /// </summary>
        /// <param name="dataColumn">数据列</param>
        /// <returns>是否出错</returns>
        public string CheckAdd(DataColumn dataColumn)
        {
            return dc.CheckAdd(dataColumn);
        }

        /// <summary>
        /// 更改数据列前,检查是否可以修改.
        /// </summary>
        /// <param name="dataColumn">字段</param>
        /// <param name="dcOriginal">原字段对象</param>
        /// <returns>检查信息</returns>
        public string CheckUpdate(DataColumn dataColumn, DataColumn dcOriginal)
        {
            return dc.CheckUpdate(dataColumn,dcOriginal);
        }

        /// <summary>
        /// 删除实体的字段前,检查可否删除
        /// </summary>
        /// <param name="id">数据列ID</param>
        /// <returns>检查信息</returns>
        public string CheckDelete(string id)
        {
            return dc.CheckDelete(id);
        }

        /// <summary>
        /// 取得数据实体的字段的Code.
        /// </summary>
        /// <param name="dataEntityName">实体名称</param>
        /// <param name="columnName">字段名称</param>
        /// <returns>字段Code</returns>
        public string GetColumnCodeByName(string dataEntityName, string columnName)
        {
            return dc.GetColumnCodeByName(dataEntityName, columnName);
        }

        /// <summary>
        /// 取得指定数据实体的指定字段ID.
        /// </summary>
        /// <param name="dataEntityName">实体名称</param>
        /// <param name="columnName">字段名称</param>
        /// <returns>字段ID</returns>
        public string GetColumnIDByName(string dataEntityName, string columnName)
        {
            return dc.GetColumnIDByName(dataEntityName, columnName);
        }

        /// <summary>
        /// 取得指定数据实体的指定字段的ID.
        /// </summary>
        /// <param name="dataEntityName">实体名称</param>
        /// <param name="columnCode">字段Code</param>
        /// <returns>字段ID</returns>
        public string GetColumnIDByCode(string dataEntityName, string columnCode)
        {
            return dc.GetColumnIDByCode(dataEntityName, columnCode);
        }

        /// <summary>
        /// 取得数据实体的字段.
        /// </summary>
        /// <param name="dataEntityName">实体名称</param>
        /// <param name="columnName">字段名称</param>
        /// <returns>字段对象</returns>
        public DataColumn GetByName(string dataEntityName, string columnName)
        {
            return dc.GetByName(dataEntityName, columnName);
        }

        /// <summary>
        /// 取得数据实体的指定Code字段.
        /// </summary>
        /// <param name="dataEntityID">实体ID</param>
        /// <param name="code">字段Code</param>
        /// <returns>字段对象</returns>
        public DataColumn GetByCode(string dataEntityID, string code)
        {
            // Unlike GetByName, which takes an entity name, this lookup takes the entity ID plus
            // the column code.
            return dc.GetByCode(dataEntityID, code);
        }

        /// <summary>
        /// 取得数据实体的ID字段.
        /// </summary>
        /// <param name="dataEntityID">数据实体的ID</param>
        /// <returns>字段对象</returns>
        public DataColumn GetIDColumn(string dataEntityID)
        {
            // Linear scan of all columns of the entity, returning the first match.
            IList<DataColumn> lstDC = dc.GetAll(dataEntityID);
            for (int i = 0; i < lstDC.Count; i++)
            {
                // Matches Code "ID" exactly and with case, so a column coded "id" is not found
                // here, unlike the case-insensitive test in GetColumnForRelationSub.
                if (lstDC[i].Code == "ID") return lstDC[i];
            }
            // Null when no column matches, so callers must check before using the result.
            return null;
        }

        /// <summary>
        /// 取得数据实体的对象引用实体的字段.
        /// </summary>
        /// <returns>字段对象</returns>
        public static DataColumn GetDataEntityRefColumn()
        {
            // RsEntity, RsEntityCode, RsEntityName and the display type are fixed literals; only
            // the key column and the display column are looked up.
            DataColumn dcRef = new DataColumn();
            dcRef.RsEntity = "000010";
            dcRef.RsEntityCode = "Base_DataEntity";
            dcRef.RsEntityName = "数据实体";
            dcRef.RsDisplayType = RSDisplayTypes.Text;
            
            // The method is static, so it creates its own manager, and with it its own dc, to
            // perform the two lookups.
            DataColumnManager dcm = new DataColumnManager();
            // RsColumn and RsColumnCode take the ID and Code of the column found by entity name
            // and column name; if GetByName returns null, reading ID throws
            // NullReferenceException.
            DataColumn dcColumn = dcm.GetByName("数据实体", "实体编码");
            dcRef.RsColumn = dcColumn.ID;
            dcRef.RsColumnCode = dcColumn.Code;
            // The display column is resolved the same way and fills RsDisplayColumn and
            // RsDisplayColumnCode, with the same null behaviour.
            DataColumn dcDisplay = dcm.GetByName("数据实体", "实体名称");
            dcRef.RsDisplayColumn = dcDisplay.ID;
            dcRef.RsDisplayColumnCode = dcDisplay.Code;
            return dcRef;
        }

        /// <summary>
        /// 取得导入用的数据列.
        /// </summary>
        /// <param name="code">数据列Code</param>
        /// <returns>数据列集合</returns>
        public IList<DataColumn> GetAllForImport(string code)
        {
            return dc.GetAllForImport(code);
        }

        /// <summary>
        /// 取得指定的数据列能引用的数据列.
        /// </summary>
        /// <param name="dataEntityName">数据实体名称</param>
        /// <param name="dataColumn">数据列</param>
        /// <returns>数据列集合</returns>
        public IList<DataColumn> GetByFormula(string dataEntityName, DataColumn dataColumn)
        {
            return dc.GetByFormula(dataEntityName, dataColumn);
        }
                
        /// <summary>
        /// 取得子表为指定数据实体的主表的公式支持的列.
        /// </summary>
        /// <param name="dataEntityName">数据实体名称</param>
        /// <param name="dataColumn">数据列</param>
        /// <returns>是否支持</returns>
        public bool GetBySubFormula(string dataEntityName, DataColumn dataColumn)
        {
            return dc.GetBySubFormula(dataEntityName, dataColumn);
        }

        /// <summary>
        /// 取得指定数据实体中有引用另一个数据实体的列.
        /// </summary>
        /// <param name="dataEntityName">数据实体名称</param>
        /// <param name="refDataEntityName">另一个数据实体名称</param>
        /// <returns>字段集合</returns>
        public IList<DataColumn> GetByFormulaRef(string dataEntityName, string refDataEntityName)
        {
            return dc.GetByFormulaRef(dataEntityName,refDataEntityName);
        }

        /// <summary>
        /// 取得指定的数据列的公式能引用的数据列.
        /// </summary>
        /// <param name="dataEntityName">数据实体名称</param>
        /// <param name="columnName">数据列名称</param>
        /// <returns>数据列集合</returns>
        public IList<DataColumn> GetByFilter(string dataEntityName, string columnName)
        {
            return dc.GetByFilter(dataEntityName, columnName);
        }
        
        /// <summary>
        /// 取得指定的数据列的编码规则上定义的可以使用的列.
        /// </summary>
        /// <param name="dataEntityName">数据实体名称</param>
        /// <param name="columnName">数据列名称</param>
        /// <returns>数据列集合</returns>
        public IList<DataColumn> GetByCodeRule(string dataEntityName, string columnName)
        {
            return dc.GetByCodeRule(dataEntityName, columnName);
        }
        
        /// <summary>
        /// 取得指定的数据列的编码规则.
        /// </summary>
        /// <param name="id">数据列的ID</param>
        /// <returns>编码规则集合</returns>
        public IList<DataColumnCodeRule> GetCodeRule(string id)
        {
            return dc.GetCodeRule(id);
        }
        
        /// <summary>
        /// 取得所有的数据列的编码规则.
        /// </summary>
        /// <param name="dataEntityID">数据实体的ID</param>
        /// <returns>编码规则集合</returns>
        public DataSet GetAllCodeRule(string dataEntityID)
        {
            return dc.GetAllCodeRule(dataEntityID);
        }

        /// <summary>
        /// 向数据列插入编码规则.
        /// </summary>
        /// <param name="codeRule">编码规则</param>
        /// <returns>是否成功</returns>
        public bool InsertCodeRule(DataColumnCodeRule codeRule)
        {
            return dc.InsertCodeRule(codeRule);
        }

        /// <summary>
        /// 删除数据列的编码规则.
        /// </summary>
        /// <param name="dataColumnID">数据列的ID</param>
        /// <returns>是否成功</returns>
        public bool DeleteCodeRule(string dataColumnID)
        {
            return dc.DeleteCodeRule(dataColumnID);
        }
        
        /// <summary>
        /// 取得数据列信息.
        /// </summary>
        /// <param name="id">数据列的ID</param>
        /// <returns>数据列信息</returns>
        public string GetColumnInfo(string id)
        {
            return dc.GetColumnInfo(id);
        }

        /// <summary>
        /// 取得数据引用中没有被使用的列.
        /// </summary>
        /// <param name="dataEntityID">数据实体的ID</param>
        /// <returns>数据列集合</returns>
        public IList<DataColumn> GetUnUse(string dataEntityID)
        {
            return dc.GetUnUse(dataEntityID);
        }

        /// <summary>
        /// 该方法用于取得主表关联的字段.
        /// </summary>
        /// <param name="MainDataEntityID">主数据实体的ID</param>
        /// <param name="SubDataEntityID">子数据实体的ID</param>
        /// <returns>数据列</returns>
        public DataColumn GetForMainSubJoin(string MainDataEntityID, string SubDataEntityID)
        {
            return dc.GetForMainSubJoin(MainDataEntityID,SubDataEntityID);
        }

        /// <summary>
        /// 是否被公式使用.
        /// </summary>
        /// <param name="dataColumn">数据列</param>
        /// <returns>是否被公式使用</returns>
        public bool UsedByFormula(DataColumn dataColumn)
        {
            return dc.UsedByFormula(dataColumn);
        }
        /// <summary>
        /// 取业务实体字段触发规则
        /// </summary>
        public IList<ColumnEvent> GetColumnEvent(string beid)
        {
            return dc.GetColumnEvent(beid);
        }
    }
}
