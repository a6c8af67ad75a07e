/*
 * Wraps a List<T> of disposable items behind IList<T> so the whole set can be disposed in one
 * call. Every list operation forwards to the inner list, and the Code Contracts calls only state
 * the expected ranges. Disposal walks the items in order and disposes each one, ignoring its
 * exceptions, and a flag makes later Dispose calls do nothing. Removing an item only drops it from
 * the list, so it is no longer disposed with the rest.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Linq;

namespace Velnora
{
    /// <summary>
    /// IDisposableなオブジェクトを管理して、格納したオブジェクト群を一括で破棄できるようにするクラスです。
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DisposableList<T> : IDisposable, IList<T>
        where T : IDisposable
    {
        /// <summary>
        /// Holds the items in insertion order; duplicates are allowed, so an item added twice is
        /// disposed twice.
        /// </summary>
        private readonly List<T> _list;

        public DisposableList() { this._list = new List<T>(); }
        /// <summary>
        /// Copies the sequence into a new list, and those items are later disposed with this list.
        /// </summary>
        public DisposableList(IEnumerable<T> collection) { this._list = new List<T>(collection); }
        public DisposableList(int capacity) { this._list = new List<T>(capacity); }

        #region IList<T>
        /// <summary>
        /// 指定したオブジェクトの索引を返します。
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int IndexOf(T item)
        {
            Contract.Ensures(Contract.Result<int>() >= -1);
            Contract.Ensures(Contract.Result<int>() < this.Count);
            return _list.IndexOf(item);
        }

        /// <summary>
        /// 指定してインデックスにオブジェクトを挿入します。
        /// </summary>
        /// <param name="index"></param>
        /// <param name="item"></param>
        public void Insert(int index, T item)
        {
            // Contract methods are conditional on CONTRACTS_FULL, so without the contracts
            // rewriter these checks disappear and a bad index reaches List<T>, which throws
            // ArgumentOutOfRangeException.
            Contract.Requires(index >= 0);
            Contract.Requires(index <= this.Count);
            _list.Insert(index, item);
        }

        /// <summary>
        /// 指定したインデックスのオブジェクトを削除します。
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            Contract.Requires(index >= 0);
            Contract.Requires(index < this.Count);
            Contract.Ensures(this.Count == Contract.OldValue(this.Count) - 1);
            _list.RemoveAt(index);
        }

        /// <summary>
        /// 指定したインデックスのオブジェクトを取得/格納します。
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public T this[int index]
        {
            get
            { 
                Contract.Requires(index >= 0); 
                Contract.Requires(index < this.Count);
                return _list[index]; 
            }
            set
            {
                Contract.Requires(index >= 0); 
                Contract.Requires(index < this.Count);
                _list[index] = value;
            }
        }
        #endregion

        #region ICollection<T>
        /// <summary>
        /// オブジェクトを格納します。
        /// </summary>
        /// <param name="item"></param>
        public void Add(T item)
        {
            Contract.Ensures(this.Count >= Contract.OldValue(this.Count));
            _list.Add(item);
        }

        /// <summary>
        /// すべてのオブジェクトの管理をやめます。
        /// </summary>
        public void Clear()
        {
            // Clearing drops the items without disposing them, so a later Dispose has nothing to
            // dispose.
            Contract.Ensures(this.Count == 0);
            _list.Clear();
        }

        /// <summary>
        /// 指定したオブジェクトが格納されているかどうかを判定します。
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(T item)
        {
            Contract.Ensures(!Contract.Result<bool>() || this.Count > 0);
            return _list.Contains(item);
        }

        /// <summary>
        /// 格納している要素を配列にコピーします。
        /// </summary>
        /// <param name="array">コピー先の配列</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            Contract.Requires(array != null);
            Contract.Requires(arrayIndex >= 0);
            // The target array must have room for every item from arrayIndex onward.
            Contract.Requires(arrayIndex + this.Count <= array.Length);
            _list.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// 格納している要素の数を返します。
        /// </summary>
        public int Count
        {
            get 
            {
                Contract.Ensures(Contract.Result<int>() >= 0);
                return _list.Count;
            }
        }

        /// <summary>
        /// 読み取り専用かどうかを返します。
        /// </summary>
        public bool IsReadOnly { get { return false; } }

        /// <summary>
        /// 指定したオブジェクトを削除します。
        /// </summary>
        /// <param name="item"></param>
        public bool Remove(T item) { return _list.Remove(item); }
        #endregion

        #region IEnumerable<T>
        /// <summary>
        /// 列挙子を返します。
        /// </summary>
        /// <returns></returns>
        public IEnumerator<T> GetEnumerator() 
        {
            Contract.Ensures(Contract.Result<IEnumerator<T>>() != null);
            return _list.GetEnumerator();
        }
        #endregion
        #region IEnumerable
        /// <summary>
        /// 列挙子を返します。
        /// </summary>
        /// <returns></returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            Contract.Ensures(Contract.Result<System.Collections.IEnumerator>() != null);
            return _list.GetEnumerator();
        }
        #endregion
        #region IDisposable
        private bool _disposed = false;

        /// <summary>
        /// Disposes the items and suppresses the finalizer, whose own call would pass false and
        /// leave the items alone anyway.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
              
        /// <summary>
        /// Called with true from Dispose and with false from the finalizer; only the true path
        /// touches the items.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Each item is disposed in list order; an item that throws is skipped silently
                    // so the rest still get disposed.
                    _list.ForEach(o =>
                        {
                            try { o.Dispose(); }
                            catch { }
                        });
                }

                // Set on both paths; after this Dispose returns at once, and items added
                // afterwards are never disposed by this list.
                _disposed = true;
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called, and it disposes nothing.
        /// </summary>
        ~DisposableList() { this.Dispose(false); }
        #endregion
    }
}
