/*
 * Holds a mutable description of a function to invoke: its name, its owning module, a parameter
 * string, a module serial and whether it opens in a separate window. Both parameterized
 * constructors chain to the empty one, so the open flag's field initializer runs first and any
 * later assignment overrides it. The properties pass values straight through without checks, so
 * null or empty strings are stored as given.
 */
namespace ObviNix.Common.Base
{
    public class FunctionInfo
    {
        /// <summary>
        /// 功能方法信息
        /// </summary>
        /// <param name="funname"></param>
        public FunctionInfo(string funname)
            : this()
        {
            // Only the function name is set here, so ModuleName, FunctionParameter and
            // ModuleSerial stay null and OpenFlag stays true.
            FunctionName = funname;
        }
        /// <summary>
        /// 功能方法信息
        /// </summary>
        /// <param name="funname">方法名</param>
        /// <param name="modname">模块名</param>
        /// <param name="para">参数</param>
        /// <param name="serial">模块的序列号</param>
        /// <param name="openflag">是否以独立窗体打开模块</param>
        public FunctionInfo(string funname, string modname, string para, string serial, bool openflag)
            : this()
        {
            FunctionName = funname;
            ModuleName = modname;
            FunctionParameter = para;
            ModuleSerial = serial;
            // Overrides the default of true that the field initializer set.
            this.openFlag = openflag;
        }

        /// <summary>
        /// 功能方法信息
        /// </summary>
        public FunctionInfo()
        {
        }


        private string moduleName;
        /// <summary>
        /// 模块名称
        /// </summary>
        public string ModuleName
        {
            get { return moduleName; }
            set { moduleName = value; }
        }

        private string functionName;
        /// <summary>
        /// 方法名称
        /// </summary>
        public string FunctionName
        {
            get { return functionName; }
            set { functionName = value; }
        }

        private string functionParameter;
        
        /// <summary>
        /// 方法参数
        /// </summary>
        public string FunctionParameter
        {
            get { return functionParameter; }
            set { functionParameter = value; }
        }

        private string moduleSerial;
        /// <summary>
        /// 区分不同的模块窗体
        /// </summary>
        public string ModuleSerial
        {
            get { return moduleSerial; }
            set { moduleSerial = value; }
        }

       
        /// <summary>
        /// Defaults to true for objects built by the parameterless or one-argument constructor.
        /// </summary>
        private bool openFlag = true;
        /// <summary>
        /// 是否以独立窗体打开模块
        /// </summary>
        public bool OpenFlag
        {
            get { return openFlag; }
            set { openFlag = value; }
        }

    }
}
