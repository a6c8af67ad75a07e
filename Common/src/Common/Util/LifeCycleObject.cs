/*
 * Holds one value and runs an action supplied by the caller on it when disposed, at most once. The
 * action's exceptions are swallowed, and the finalizer never runs the action.
 */
using System;
using System.Diagnostics.Contracts;

namespace Velnora
{
    /// <summary>
    /// 格納したオブジェクトのライフサイクルを管理するクラスです。
    /// Dispose の際に、独自のアクションを起動できます。
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class LifeCycleObject<T> : IDisposable
    {
        private bool _disposed = false;
        private readonly Action<T> _onDispose;

        /// <summary>
        /// 保持しているオブジェクトを返します。
        /// </summary>
        public T Item { get; private set; }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="obj"></param>
        public LifeCycleObject(T obj) : this(obj, _ => { }) { }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="onDispose"></param>
        public LifeCycleObject(T obj, Action<T> onDispose)
        {
            // Only the action is checked for null; a null item is allowed and is what the action
            // receives.
            if (onDispose == null) throw new ArgumentNullException(nameof(onDispose));
            this.Item = obj;
            this._onDispose = onDispose;
        }

        #region IDisposable
        /// <summary>
        /// 自身を破棄します。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    try
                    {
                        // Runs only on the explicit Dispose path; any exception from the action is
                        // ignored, and the object is still marked disposed.
                        this._onDispose(this.Item);
                    }
                    catch { }
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Runs when Dispose was never called and skips the action.
        /// </summary>
        ~LifeCycleObject() { this.Dispose(false); }
        #endregion
    }
}
