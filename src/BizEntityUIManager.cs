/*
 * Passes insert, delete, lookup and custom-layout checks straight through to a UI-settings manager
 * obtained from BusinessFactory. It also provides two static reflection helpers: ListStream
 * flattens an object's public instance properties into a positional array, and UnListStream writes
 * such an array back onto an object. Both helpers walk the same property list and skip the same
 * named properties. Skipped properties still use up a slot, so position i in the array always
 * matches the i-th property from GetProperties.
 */
using System;
using System.Collections.Generic;
using Pelleren.Common.Utility;
using System.Data.SqlClient;
using System.Reflection;
using System.ComponentModel;
using Pelleren.Common;
using Pelleren.DataAccess;
using Microsoft.Win32;

namespace Pelleren.Business
{
    /// <summary>
    /// 业务实体UI设定定义管理类
    /// </summary>
    public class BizEntityUIManager
    {
        #region IBizEntityUIManager 成员
        /// <summary>
        /// Created once per manager instance; every instance method below delegates to this object
        /// and returns its result unchanged.
        /// </summary>
        private IBizEntityUIManager bz = BusinessFactory.CreateBizUIManager();

        public bool Insert(BizEntityUI bizEntityUI)
        {
            return bz.Insert(bizEntityUI);
        }

        public bool Delete(string bizEntityID, string bizDataID)
        {
            return bz.Delete(bizEntityID, bizDataID);
        }

        public BizEntityUI GetByControlID(string bizEntityID, string controlID)
        {
            return bz.GetByControlID(bizEntityID, controlID);

        }

        /// <summary>
        /// Differs from the two-argument overload only by also narrowing the lookup by bizDataID.
        /// </summary>
        public BizEntityUI GetByControlID(string bizEntityID, string bizDataID, string controlID)
        { 
            return bz.GetByControlID(bizEntityID, bizDataID, controlID);
        
        }

        public BizEntityUI GetByID(string id)
        {
            return bz.GetByID(id);
        }

        public IList<BizEntityUI> GetAllControl(string bizEntityID, string bizDataID)
        {
            return bz.GetAllControl(bizEntityID, bizDataID);
        }

        /// <summary>
        /// 取得所有物件给设计时用的
        /// </summary>
        /// <param name="bizEntityID"></param>
        /// <param name="bizDataID"></param>
        /// <returns></returns>
        public IList<BizEntityUI> GetAllControlForDesign(string bizEntityID, string bizDataID)
        {
            return bz.GetAllControlForDesign(bizEntityID, bizDataID);
        }
        #endregion


        /// <summary>
        /// 是否存在自定义此界面
        /// </summary>
        /// <param name="bizEntityID"></param>
        /// <returns></returns>
        public bool HasCustom(string bizEntityID, string bizDataID)
        {
           return bz.HasCustom(bizEntityID, bizDataID);
        }


        /// <summary>  
        /// 取得对象的属性值（用于对象的序列化<SerializeManager>）
        /// </summary>  
        /// <param name="obj">对象</param>  
        /// <returns>返回属性值列表</returns>  
        public static object ListStream(object obj)
        {
            Type type = obj.GetType();   //得到该对象的类型  
            //得到该类型所约定的所有公共属性，这些属性将成为属性列表类的属性。
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            // Sized to every public instance property, including ones skipped below, so the array
            // length equals the property count and skipped slots stay null.
            object[] values = new object[properties.GetLength(0)];
            int index = 0;

            foreach (System.Reflection.PropertyInfo pi in properties)
            {
                // A property is skipped if TypeDescriptor does not expose it under the same name,
                // or if it is in the fixed exclusion list; UnListStream repeats this exact test,
                // and the two must stay identical or every later slot shifts.
                if (TypeDescriptor.GetProperties(obj)[pi.Name] == null || pi.Name == "Cursor" || pi.Name == "ColumnCount" || pi.Name == "RowCount" || pi.Name == "FirstDisplayedScrollingRowIndex" || pi.Name == "FirstDisplayedScrollingColumnIndex" || pi.Name == "AutoScroll")//不需要XML序列化的属性，序列化时未做区分将导致出错
                {
                    index++;
                }
                else
                {
                    // A null value is stored as null; a non-null value is stored only when its
                    // runtime type is serializable, otherwise the slot is left null but still
                    // consumed.
                    if (pi.GetValue(obj, null) == null || pi.GetValue(obj, null).GetType().IsSerializable)
                        values.SetValue(pi.GetValue(obj, null), index++);
                    else //不能序列化的属性，捕获出来
                        index++;
                }
            }
            // The array is returned as object, so callers must cast it back to object[] before
            // passing it to UnListStream.
            return values;
        }

        /// <summary>  
        /// 从对象的属性值中恢复（用于对象的反序列化<SerializeManager>）
        /// </summary>  
        /// <param name="obj">对象</param>  
        /// <returns>返回属性值列表</returns>  
        public static void UnListStream(object obj, object[] _value)
        {
            Type type = obj.GetType();   //得到该对象的类型  
            //得到该类型所约定的所有公共属性，这些属性将成为属性列表类的属性。
            PropertyInfo[] properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            Int32 i = 0;//数组<_value>与属性列表按位置一一对应，跳过的属性也要占一个位置
            object value = null;
            // Fetched once here, whereas ListStream queries TypeDescriptor again for each
            // property.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(obj);
            foreach (PropertyInfo pi in properties)
            {
                if (props[pi.Name] == null || pi.Name == "Cursor" || pi.Name == "ColumnCount" || pi.Name == "RowCount" || pi.Name == "FirstDisplayedScrollingRowIndex" || pi.Name == "FirstDisplayedScrollingColumnIndex" || pi.Name == "AutoScroll")//不需要XML序列化的属性，序列化时未做区分将导致出错
                {
                    i = i + 1;
                }
                else if (!(obj.GetType().Name != "ComboBox" && !pi.Name.Equals("autosize", StringComparison.OrdinalIgnoreCase) && !pi.Name.Equals("backcolor", StringComparison.OrdinalIgnoreCase) && !pi.Name.Equals("forecolor", StringComparison.OrdinalIgnoreCase)
                    && !pi.Name.Equals("text", StringComparison.OrdinalIgnoreCase) && !pi.Name.Equals("font", StringComparison.OrdinalIgnoreCase) && !pi.Name.Equals("left", StringComparison.OrdinalIgnoreCase) && !pi.Name.Equals("top", StringComparison.OrdinalIgnoreCase) &&
                    !pi.Name.Equals("width", StringComparison.OrdinalIgnoreCase) && !pi.Name.Equals("height", StringComparison.OrdinalIgnoreCase) && !pi.Name.Equals("borderstyle", StringComparison.OrdinalIgnoreCase)) ||
                    pi.Name.Equals("name", StringComparison.OrdinalIgnoreCase))
                {
                    // Reached when the object's type name is exactly "ComboBox" (then any
                    // non-excluded property qualifies), when the property is one of the listed
                    // layout or appearance names compared case-insensitively, or when it is
                    // "Name"; e.g. on a TextBox, Text is restored but Enabled only advances i.
                    AttributeCollection attributes = TypeDescriptor.GetProperties(obj)[pi.Name].Attributes;
                    // The ReadOnly check is read from the property descriptor, so a property with
                    // a public setter can still be skipped here.
                    ReadOnlyAttribute myAttr = (ReadOnlyAttribute)attributes[typeof(ReadOnlyAttribute)];
                    // Serializability is judged from the object's current value, not from the
                    // stored element, so a slot that ListStream left null can still be written as
                    // null here.
                    value = pi.GetValue(obj, null);
                    if ((value == null || value.GetType().IsSerializable) && !myAttr.IsReadOnly)//仅恢复可序列化且非只读的属性
                        pi.SetValue(obj, _value[i++], null);
                    else
                        i = i + 1;
                }
                else
                    i = i + 1;
            }
        }
    }
}
