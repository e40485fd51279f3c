/*
 * Parameter objects that DbBase turns into provider parameters. Each holds a name without the
 * colon prefix, a value and a direction. DataParamCol is the list the query methods take, and only
 * input parameters can be created here.
 */
using System.Collections.Generic;
using System.Data;

namespace ObviNix.Common.DBBase
{
    /// <summary>
    /// SQL参数,名称不带冒号
    /// </summary>
    public abstract class DataParam
    {
        protected DataParam(string name, object value, ParameterDirection direction)
        {
            Name = name;
            Value = value;
            Direction = direction;
        }

        /// <summary>
        /// 参数名称
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 参数值
        /// </summary>
        public object Value { get; private set; }

        /// <summary>
        /// 参数方向
        /// </summary>
        public ParameterDirection Direction { get; private set; }
    }

    /// <summary>
    /// 输入参数
    /// </summary>
    public class InputDataParam : DataParam
    {
        public InputDataParam(string name, object value)
            : base(name, value, ParameterDirection.Input)
        {
        }
    }

    /// <summary>
    /// SQL参数列表
    /// </summary>
    public class DataParamCol : List<DataParam>
    {
        public DataParamCol()
        {
        }

        public DataParamCol(params DataParam[] paramlist)
            : base(paramlist)
        {
        }

        /// <summary>
        /// Shortcut for a single input parameter, as DbBase uses for its :keyvalue lookups.
        /// </summary>
        public DataParamCol(string name, object value)
        {
            Add(name, value);
        }

        /// <summary>
        /// 加入一个输入参数
        /// </summary>
        public void Add(string name, object value)
        {
            Add(new InputDataParam(name, value));
        }

        /// <summary>
        /// 成批加入输入参数,名称与值依次交替
        /// </summary>
        public void AddBatch(params object[] nameValuePairs)
        {
            // Names and values alternate: AddBatch("id", 5, "name", "x") adds id=5 and name=x. A
            // trailing name without a value is ignored, and names go through ToString, so a null
            // name throws.
            for (int i = 0; i + 1 < nameValuePairs.Length; i += 2)
                Add(nameValuePairs[i].ToString(), nameValuePairs[i + 1]);
        }
    }
}
