/*
 * Holds older grid-grouping helpers: an immutable row/column/value update record, a queue that
 * lets several threads hand those records over, and an exception that builds its message from a
 * method name and placeholder arguments. DataTableUpdateQueue serializes every Enqueue, Dequeue
 * and Count on one lock, taken on its inner queue, so producers and consumers on different threads
 * work on it one at a time.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.Threading;

using SF = Syncfusion.Windows.Forms.Grid;

using CommonFmkHmiLib.Controls.ExtPSGridGrouping;

namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping {
    namespace Deprecated {
        #region Deprecated
        /// <summary>
        /// Immutable: the constructor sets all three strings once and the class exposes them only
        /// through getters; null values are stored as given.
        /// </summary>
        [Obsolete]
        internal class DataTableUpdateElement {
            private string m_rowId;
            private string m_colId;
            private string m_value;

            public DataTableUpdateElement(string rowId, string colId, string value) {
                m_rowId = rowId;
                m_colId = colId;
                m_value = value;
            }

            public string RowId {
                get { return m_rowId; }
            }

            public string ColId {
                get { return m_colId; }
            }

            public string Value {
                get { return m_value; }
            }
        }

        [Obsolete]
        internal class DataTableUpdateQueue {
            /// <summary>
            /// Also serves as the lock object; it is private, so outside code cannot take the same
            /// lock.
            /// </summary>
            private Queue<DataTableUpdateElement> m_Queue = new Queue<DataTableUpdateElement>();

            public DataTableUpdateQueue() {
            }

            public void Enqueue(DataTableUpdateElement elem) {
                Monitor.Enter(m_Queue);
                try {
                    m_Queue.Enqueue(elem);
                } finally {
                    Monitor.Exit(m_Queue);
                }
            }

            public DataTableUpdateElement Dequeue() {
                Monitor.Enter(m_Queue);
                try {
                    // On an empty queue, Queue<T> throws InvalidOperationException; the finally
                    // block still releases the lock.
                    return m_Queue.Dequeue();
                } finally {
                    Monitor.Exit(m_Queue);
                }
            }

            public int Count {
                // The result is a snapshot: once the lock is released another thread may enqueue
                // or dequeue, so checking Count and then calling Dequeue are two separate locked
                // steps.
                get {
                    Monitor.Enter(m_Queue);
                    try {
                        return m_Queue.Count;
                    } finally {
                        Monitor.Exit(m_Queue);
                    }
                }
            }
        }
        #endregion // end-of DataTableUpdateQueue

        #region ExtPSGridGroupingException
        [Serializable()]
        [Obsolete]
        public class ExtPSGridGroupingException : System.Exception {
            private const string _SEP = ": ";
            private const string _MESSAGE_ARG1 = "%1";
            private const string _MESSAGE_ARG2 = "%2";

            public ExtPSGridGroupingException() : base() { }

            public ExtPSGridGroupingException(string message)
                : base(message) {
                // noop
            }

            public ExtPSGridGroupingException(string message, System.Exception innerException)
                : base(message, innerException) {
                // noop
            }

            protected ExtPSGridGroupingException(System.Runtime.Serialization.SerializationInfo info,
                                                 System.Runtime.Serialization.StreamingContext context)
                : base(info, context) {
                // noop
            }

            /// <summary>
            /// The message becomes method + ": " + message, so "Load" and "failed" give "Load:
            /// failed".
            /// </summary>
            public ExtPSGridGroupingException(string method, string message)
                : base(method + _SEP + message) {
                // noop
            }

            /// <summary>
            /// A null message yields only the method and separator; otherwise %1 is replaced, so
            /// method "Save" with "bad column %1" and "Id" becomes "Save: bad column Id".
            /// </summary>
            public ExtPSGridGroupingException(string method, string message, string arg1)
                : base(method + _SEP + (message != null ? message.Replace(_MESSAGE_ARG1, arg1) : String.Empty)) {
                // noop
            }

            /// <summary>
            /// %1 is replaced before %2, so a "%2" inside arg1 is also replaced by arg2.
            /// </summary>
            public ExtPSGridGroupingException(string method, string message, string arg1, string arg2)
                : base(method + _SEP + (message != null ? message.Replace(_MESSAGE_ARG1, arg1).Replace(_MESSAGE_ARG2, arg2) : String.Empty)) {
                // noop
            }
        }
        #endregion // ExtPSGridGroupingException
    } // end-of namespace Deprecated
} // end-of namespace ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping
