/*
 * Defines response status codes and the response base classes. Message returns the joined Errors
 * whenever there are any, and the stored text otherwise. Setting Message therefore shows no effect
 * while Errors has items. ServiceName is read from configuration on each access instead of being
 * stored.
 */
using Ellano.Configurations;
using Ellano.Platform.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ellano.Platform.Data
{
    /// <summary>
    /// Several names are aliases. Ok, OK and Successful equal Success (0), and Fail, Failure,
    /// Failed, ERROR and _Error equal Error (2). ToString on an aliased value can print any one of
    /// the names that share it.
    /// </summary>
    public enum ResponseStatus
    {
        Success = 0,
        Warning = 1,
        Error = 2,

        Ok = Success,
        Fail = Error,
        Failure = Error,
        Failed = Error,
        Successful = Success,
        ERROR = Error,
        _Error = Error,

        None = 3,
        NotFound = 4,
        Busy = 5,
        Exception = 6,
        NoContent = 7,
        NoRecords = 8,
        NullParams = 9,
        AlreadyExist = 10,

        OK = Success,
        Info = 11,
        Partial = 12,
        NoData = 13,
        DataError = 14,
    }

    public abstract class Response
    {
        public string Code { get; set; }

        public string Message { 
            get {
                // Count() enumerates Errors each time Message is read; with null or empty Errors,
                // the stored text is returned.
                if (this.Errors != null && this.Errors.Count() > 0)
                {
                    return this.ErrorsToString();
                }
                else return this._message;
            }
            set {
                _message = value;
            } }

        public string ServiceName
        {
            get
            {
                return ConfigurationRegistry.GetServiceName();
            }
        }

        public ResponseStatus Status { get; set; }

        public IEnumerable<string> Errors { get; set; }

        public long TotalRecords { get; set; }

        /// <summary>
        /// Joins the errors with ", ", so ["a","b"] gives "a, b, " and then "a, b". TrimEnd removes
        /// every trailing comma and space, including any at the end of the last error. It throws
        /// when Errors is null.
        /// </summary>
        public string ErrorsToString()
        {
            string _result = "";
            foreach (string _err in Errors)
            {
                _result = _result + _err + ", ";
            }
            return _result.TrimEnd(", ".ToCharArray());
        }

        private string _message = "";

    }

    public abstract class Response<T> : Response
    {
        public T Result { get; set; }
    }


    public class EmptyResponse<T> : Response<T>
    { }
}
