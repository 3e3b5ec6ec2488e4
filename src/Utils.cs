/*
 * Helpers for protobuf-net messages and nested int arrays. IncUpdateData merges a source message
 * into a destination by reflection, copying only the properties whose companion Specified flag is
 * true. It recurses into nested IExtensible messages and into read-only lists of them. arr2List
 * and list2Arr flatten a jagged int array into a length-prefixed list and rebuild it. ArrayToList
 * and ListToArray flatten without lengths and regroup into rows of a fixed size.
 */
using System;
using ProtoBuf;
using System.Reflection;
using System.Collections.Generic;

class Utils
{
    /// <summary>
    /// The result comes back through Desc. A null Source sets it to null, and a null Desc takes the
    /// Source reference. Otherwise properties are written into the existing Desc object in place.
    /// </summary>
    static void IncUpdateDataType(ref object Desc, ref object Source)
    {
        if (Source == null)
        {
            Desc = null;
            return;
        }
        if (Desc == null)
        {
            Desc = Source;
            return;
        }
        Type SourceType = Source.GetType();
        PropertyInfo[] mPropertyInfos = SourceType.GetProperties();
        foreach (PropertyInfo PropertyInfo in mPropertyInfos)
        {
            // Any bool whose name contains Specified is treated as a flag and never merged as
            // data.
            if (PropertyInfo.Name.Contains("Specified") && PropertyInfo.PropertyType == typeof(bool))
            {
                continue;
            }
            // Properties without a set Specified companion leave Desc unchanged.
            PropertyInfo SpecifiedPropertyInfo = SourceType.GetProperty(PropertyInfo.Name + "Specified");
            if (SpecifiedPropertyInfo != null && (bool)SpecifiedPropertyInfo.GetValue(Source, null))
            {
				// A nested message is merged recursively and stored back; a null destination field
				// simply receives the source object.
				if (typeof(IExtensible).IsAssignableFrom(PropertyInfo.PropertyType))
				{
					object mSourceData = PropertyInfo.GetValue(Source, null);
					object mDescData = PropertyInfo.GetValue(Desc, null);
					IncUpdateDataType(ref mDescData, ref mSourceData);
					PropertyInfo.SetValue(Desc, mDescData, null);
				}
				else
                if (!PropertyInfo.PropertyType.IsGenericType)
                {
                    if (PropertyInfo.CanWrite)
                    {
                        object Obj = PropertyInfo.GetValue(Source, null);
                        PropertyInfo.SetValue(Desc, Obj, null);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError(string.Format("增量更新只读未知类型：{0}:{1}", PropertyInfo.Name, PropertyInfo.PropertyType.FullName));
                    }
                }
                else
                if (PropertyInfo.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>))
                {
                    if (PropertyInfo.CanWrite)
                    {
                        object NullData = PropertyInfo.GetValue(Source, null);
                        PropertyInfo.SetValue(Desc, NullData, null);
                    }
                    else
                    {
                        UnityEngine.Debug.LogError(string.Format("增量更新只读Nullable类型：{0}:{1}", PropertyInfo.Name, PropertyInfo.PropertyType.FullName));
                    }
                }
                else
                if (PropertyInfo.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    Type ListType = PropertyInfo.PropertyType.GetGenericArguments()[0];
                    if (typeof(IExtensible).IsAssignableFrom(ListType))
                    {
                        object mSourceData = PropertyInfo.GetValue(Source, null);
                        object mDescData = PropertyInfo.GetValue(Desc, null);
                        if (PropertyInfo.CanWrite)
                        {
                            // A settable list is replaced by the source list reference, so both
                            // messages then share one list object.
                            PropertyInfo.SetValue(Desc, mSourceData, null);
                        }
                        else
                        {
                            // A read-only list is merged item by item through its indexer. Desc
                            // must hold at least as many items as the source, and any extra
                            // destination items are kept.
                            Type ListDataType = mSourceData.GetType();
                            PropertyInfo ItemPropertyInfo = ListDataType.GetProperty("Item");
                            int ListCount = (int)ListDataType.GetProperty("Count").GetValue(mSourceData, null);
                            for (int i = 0; i < ListCount; i++)
                            {
                                object mListSourceData = ItemPropertyInfo.GetValue(mSourceData, new object[] { i });
                                object mListDescData = ItemPropertyInfo.GetValue(mDescData, new object[] { i });
                                IncUpdateDataType(ref mListDescData, ref mListSourceData);
                                ItemPropertyInfo.SetValue(mDescData, mListDescData, new object[] { i });
                            }
                        }
                    }
                    else
                    {
                        if (PropertyInfo.CanWrite)
                        {
                            object SourceData = PropertyInfo.GetValue(Source, null);
                            PropertyInfo.SetValue(Desc, SourceData, null);
                        }
                        else
                        {
                            UnityEngine.Debug.LogError(string.Format("增量更新只读Generic类型：{0}:{1}", PropertyInfo.Name, PropertyInfo.PropertyType.FullName));
                        }
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError(string.Format("增量更新未知类型：{0}:{1}", PropertyInfo.Name, PropertyInfo.PropertyType.FullName));
                }
            }

        }
    }

    /// <summary>
    /// Both arguments are boxed so they can go by ref. A top-level reassignment, from a null source
    /// or destination, does not reach the caller; only in-place merging does.
    /// </summary>
    public static void IncUpdateData<T>(T Desc, T Source) where T : class, IExtensible
    {
        object SourceData = Source;
        object DescData = Desc;
        IncUpdateDataType(ref DescData, ref SourceData);
    }
    /// <summary>
    /// Layout is the row count, then each row's length followed by its values: {{1,2},{3}} becomes
    /// 2,2,1,2,1,3. Null input returns null.
    /// </summary>
    public static List<int> arr2List(int[][] value)
    {
        List<int> values = null;
        if (value != null)
        {
            values = new List<int>();
            values.Add(value.Length);
            for (int i = 0; i < value.Length; ++i)
            {
                values.Add(value[i].Length);
                for (int j = 0; j < value[i].Length; ++j)
                {
                    values.Add(value[i][j]);
                }
            }
        }

        return values;
    }

    /// <summary>
    /// Reverses arr2List: value[0] sizes the outer array, then each row reads its length and that
    /// many values, so 2,2,1,2,1,3 gives {{1,2},{3}}. Null or empty input returns null.
    /// </summary>
    public static int[][] list2Arr(List<int> value)
    {
        int[][] values = null;
        if (value != null && value.Count > 0)
        {
            values = new int[value[0]][];
            int n = 0;
            // i moves inside the body, past the length and each value, so the loop ends once the
            // list is used up.
            for (int i = 1; i < value.Count;)
            {
                int length = value[i];
                int[] vs = new int[length];
                values[n] = vs;
                ++i;
                for (int j = 0; j < length; ++j)
                {
                    vs[j] = value[i];
                    ++i;
                }
                ++n;
            }
        }

        return values;
    }

    /// <summary>
    /// Row lengths are not recorded, so {{1,2},{3}} and {{1},{2,3}} both give 1,2,3.
    /// </summary>
    public static List<T> ArrayToList<T>(T[][] ar)
    {
        if (ar == null)
        {
            return null;
        }

        List<T> list = new List<T>();
        for (int i = 0; i < ar.Length; ++i)
        {
            list.AddRange(ar[i]);
        }

        return list;
    }

    /// <summary>
    /// Cuts the list into rows of the given length, and leftover items are not included: seven
    /// items with length 2 give three rows. A null list or a length below 1 returns null.
    /// </summary>
    public static T[][] ListToArray<T>(List<T> list, int length = 2)
    {
        if (list == null)
        {
            return null;
        }

        if (length <= 0)
        {
            return null;
        }

        T[][] ars = new T[list.Count / length][];
        for (int i = 0; i < list.Count / length; ++i)
        {
            ars[i] = new T[length];
            list.CopyTo(i * length, ars[i], 0, length);
        }
        return ars;
    }
}
