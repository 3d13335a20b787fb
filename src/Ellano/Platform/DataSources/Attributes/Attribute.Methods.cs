/*
 * Defines attributes that mark a method as a select, action, put or delete operation. All of them
 * share MethodAttribute's public fields, which are set as named arguments. Those fields carry
 * routing names, an optional id value, a logging flag and up to eight parameter name and value
 * pairs.
 */
using System;
namespace Ellano.Platform.DataSources.Attributes
{
    /// <summary>
    /// Neither this class nor MethodAttribute declares AttributeUsage, so the default applies and
    /// this attribute can be placed on any target, not only on methods.
    /// </summary>
    public class SelectMethodAttribute : MethodAttribute
    {
       public SelectMethodAttribute() : base()
       {
       }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ActionMethodAttribute : MethodAttribute
    {

       public ActionMethodAttribute() : base()
       {
       }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class PutMethodAttribute : MethodAttribute
    {

       public PutMethodAttribute() : base()
       {
       }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class DeleteMethodAttribute : MethodAttribute
    {

       public DeleteMethodAttribute() : base()
       {
       }
    }

    public abstract class MethodAttribute : Attribute
    {
        public string UniqueName;
        public string Description;
        public string ApiName;
        public string PackageName;
        public string AppName;
        public string ModuleName;
        public string MethodName;

        public string IdValue;
        public bool HasIdValue;
        public bool EnableLog;

        #region  Params
 
        /// <summary>
        /// There are eight fixed slots. Attribute arguments must be compile-time constants, so
        /// every name and value here is a string fixed when the code is compiled.
        /// </summary>
        public string ParamName1;
        public string ParamName2;
        public string ParamName3;
        public string ParamName4;
        public string ParamName5;
        public string ParamName6;
        public string ParamName7;
        public string ParamName8;
        #endregion

        #region Param Values

        public string ParamValue1;
        public string ParamValue2;
        public string ParamValue3;
        public string ParamValue4;
        public string ParamValue5;
        public string ParamValue6;
        public string ParamValue7;
        public string ParamValue8;
        #endregion
    }
}
