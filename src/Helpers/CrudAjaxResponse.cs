/*
 * Builds the JSON result object that CRUD AJAX calls return. Callers create it, set flags such as
 * isSaved or isDeleted, set Message (often from the static helpers here) and Data, then serialize
 * it with GetResponse or wrap it with Get. A new instance counts as an error until a caller clears
 * isError, so a response sent back unchanged reports failure. Disposal releases nothing and only
 * marks the instance as disposed.
 */
using System;
using System.Net.Http;

namespace Daltedor.SecurityToken.Helpers {
    public class CrudAjaxResponse : IDisposable {
        /// <summary>
        /// The defaults mean only an explicit success path reports success. ErrCode, DeletedId and
        /// TotalCount stay 0, and the reference members stay null.
        /// </summary>
        public CrudAjaxResponse() {
            isSaved = false;
            isDeleted = false;
            isError = true; //default error is true
            isDuplicate = false; //default duplicate is false
            IsSessionExpired = false;
        }

        public int ErrCode { get; set; }

        public bool isSaved { get; set; }

        public bool IsSessionExpired { get; set; }

        public bool isDeleted { get; set; }

        public object Data { get; set; }

        public string Message { get; set; }

        public bool isError { get; set; }

        public bool isDuplicate { get; set; }

        public object ChangedData { get; set; }

        public object TestData { get; set; }

        public string ProcessKey { get; set; }

        public bool IsPrintProcessRunning { get; set; }

        public long DeletedId { get; set; }

        public string Note { get; set; }

        public int TotalCount { get; set; }

        /// <summary>
        /// Newtonsoft's defaults serialize every public property, including null Data and
        /// ChangedData, so clients always see the full shape.
        /// </summary>
        public string GetResponse() {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Only Content is set, so the status code keeps the HttpResponseMessage default of 200 OK.
        /// Failure is carried in the JSON flags, not in the HTTP status.
        /// </summary>
        public static HttpResponseMessage Get(CrudAjaxResponse resp) {
            return new HttpResponseMessage {
                Content = new StringContent(resp.GetResponse())
            };
        }

        /// <summary>
        /// A null or empty URN gives the plain text. A URN of "X1" gives "Record save successfully
        /// with URN - X1".
        /// </summary>
        public static string GetSaveMessage(string URN = null) {
            if (!string.IsNullOrEmpty(URN)) {
                return "Record save successfully with URN - " + URN;
            } else {
                return "Record save successfully";
            }
        }

        public static string GetErrorAtSaveMessage() {
            return "Unable to save record";
        }

        /// <summary>
        /// Walks InnerException down to the innermost exception and appends its message. For
        /// example, a wrapper around "timeout" gives "Unable to save record, Error-timeout".
        /// </summary>
        public static string GetErrorAtSaveMessage(Exception ex) {
            while (ex.InnerException != null) {
                ex = ex.InnerException;
            }
            if (ex.InnerException == null) {
                return "Unable to save record, Error-" + ex.Message;
            } else {
                return "Unable to save record";
            }
        }

        public static string GetDeleteMessage() {
            return "Record deleted successfully";
        }

        public static string GetErrorAtDeleteMessage() {
            return "Unable to delete record";
        }

        public static string GetRecordNotFound() {
            return "Invalid record found";
        }

        /// <summary>
        /// Uses the same innermost-exception walk as the save variant, with delete wording.
        /// </summary>
        public static string GetErrorAtDeleteMessage(Exception ex) {
            while (ex.InnerException != null) {
                ex = ex.InnerException;
            }
            if (ex.InnerException == null) {
                return "Unable to delete record, Error-" + ex.Message;
            } else {
                return "Unable to delete record";
            }
        }

        public static string GetUpdateMessage() {
            return "Record updated successfully";
        }

        public static string GetErrorAtUpdateMessage() {
            return "Unable to update record";
        }

        /// <summary>
        /// Uses the same innermost-exception walk, with update wording.
        /// </summary>
        public static string GetErrorAtUpdateMessage(Exception ex) {
            while (ex.InnerException != null) {
                ex = ex.InnerException;
            }
            if (ex.InnerException == null) {
                return "Unable to update record, Error-" + ex.Message;
            } else {
                return "Unable to update record";
            }
        }

        public static string GetDuplicateErrorMessage() {
            return "Record already Exists";
        }

        #region IDisposable Members And Events

        /// <summary>
        /// Only Dispose(bool) reads this field, so a disposed instance still serializes normally.
        /// </summary>
        private bool disposed;

        protected virtual void Dispose(bool disposing) {
            if (!this.disposed) {
                if (disposing) {
                    // no managed resources to release
                }
            }

            this.disposed = true;
        }

        /// <summary>
        /// Follows the standard pattern of calling Dispose(true) and then suppressing finalization.
        /// This class declares no finalizer, so the suppress call only matters for subclasses that
        /// add one.
        /// </summary>
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
