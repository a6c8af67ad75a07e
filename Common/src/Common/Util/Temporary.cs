/*
 * Creates uniquely named temporary directories and files and deletes them when disposed. Temporary
 * keeps one root TemporaryDirectory per base path. The first request for a path deletes
 * directories left there earlier under the same naming scheme, a tick count followed by a SHA-256
 * hash of it. A TemporaryDirectory makes its folder on construction and can create nested
 * directories and empty files inside it, each named from the current tick count and retried until
 * the name is free. Disposing a directory deletes it recursively, and disposing a file deletes
 * that file.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace Velnora.IO
{
    /// <summary>
    /// 一時ファイルや一時ディレクトリを簡単に作成削除できる機能を提供するクラスです。
    /// </summary>
    public static class Temporary
    {
        /// <summary>
        /// Root directories are keyed by the base path exactly as passed in, so two spellings of
        /// one path get separate entries.
        /// </summary>
        static readonly ConcurrentDictionary<string, TemporaryDirectory> temporaryInfos = new ConcurrentDictionary<string, TemporaryDirectory>();

        /// <summary>
        /// ルートの一時ディレクトリのリストを返します。
        /// </summary>
        public static List<TemporaryDirectory> RootTemporaryDirectories
        {
            get { return temporaryInfos.Values.ToList(); }
        }

        /// <summary>
        /// システムの一時ファイル用ディレクトリに一時ディレクトリを作成して、そのディレクトリ情報を返します。
        /// </summary>
        /// <returns></returns>
        public static TemporaryDirectory GetUniqueTemporaryDirectory()
        {
            return Temporary.GetUniqueTemporaryDirectory(Path.GetTempPath());
        }

        /// <summary>
        /// 指定したディレクトリに一時ディレクトリを作成して、そのディレクトリ情報を返します。
        /// </summary>
        /// <param name="basePath"></param>
        /// <returns></returns>
        public static TemporaryDirectory GetUniqueTemporaryDirectory(string basePath)
        {
            // On first use of a base path, the add factory removes leftovers and creates a
            // directory. Later calls return the cached directory while its folder still exists,
            // and otherwise create a new one, for example after it was disposed.
            return temporaryInfos.AddOrUpdate(basePath, a =>
                {
                    Temporary.Cleanup(a);
                    return new TemporaryDirectory(a);
                }, (a, directory) => Directory.Exists(directory.FullName) ? directory : new TemporaryDirectory(a));
        }

        // {name}_{sha256(name + namespace)}
        internal static string ComputeDirectoryName(string name)
        {
            // Returns name, an underscore and 64 lowercase hex digits, the SHA-256 of the UTF-16
            // bytes of name plus a fixed suffix, so the hash part can be recomputed from the
            // prefix alone.
            return name + "_" + SHA256.Create().ComputeHash(Encoding.Unicode.GetBytes(name + "Velnora.IO.Temporary")).Select(b => b.ToString("x2")).Aggregate((a, b) => a + b);
        }

        private static IEnumerable<string> GetUniqueTemporaryDirectories(string path)
        {
            // Picks subdirectories whose names look like digits_hex and keeps only those whose
            // hash is the one ComputeDirectoryName gives for their digits, so unrelated folders of
            // the same shape are left alone.
            return Directory.GetDirectories(path)
                // {ticks}_{sha256(ticks + namespace)}
                .Select(a => Regex.Match(Path.GetFileName(a), @"(?<ticks>[0-9]+)_(?<hash>[0-9a-f]+)"))
                .Where(a => a.Success)
                .Select(a => { return new { Ticks = a.Groups["ticks"].Value, Hash = a.Groups["hash"].Value, Match = a.Value };})
                .Where(a => Temporary.ComputeDirectoryName(a.Ticks) == a.Match)
                .Select(a => a.Match);
        }

        /// <summary>
        /// Each matched leftover is deleted recursively; one that cannot be deleted, for example
        /// because a file in it is open, is skipped.
        /// </summary>
        private static void Cleanup(string path)
        {
            foreach (var uniqueTemporaryDirectory in Temporary.GetUniqueTemporaryDirectories(path))
            {
                try
                { 
                    Directory.Delete(Path.Combine(path, uniqueTemporaryDirectory), true);
                }
                catch { }
            }
        }
    }

    /// <summary>
    /// 一時ファイル情報を保持するクラスです。
    /// </summary>
    public class TemporaryFile : IDisposable
    {
        private bool _disposed = false;
        /// <summary>
        /// The file's path is resolved through this directory's current FullName each time it is
        /// read.
        /// </summary>
        private readonly TemporaryDirectory _parentDirectory;

        /// <summary>
        /// 一時ファイル名を返します。
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// 一時ファイルのフルパスを返します。
        /// </summary>
        public string FullName { get { return Path.Combine(_parentDirectory.FullName, this.Name); } }

        /// <summary>
        /// Only CreateTemporaryFile makes these, after the empty file already exists on disk.
        /// </summary>
        internal TemporaryFile(TemporaryDirectory directory, string name)
        {
            this._parentDirectory = directory;
            this.Name = name;
        }

        #region IDisposable
        /// <summary>
        /// 一時ファイルを削除します。
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The file is deleted only on the Dispose path; a failed delete is ignored and the object
        /// still counts as disposed, so a second Dispose does not try again.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                { 
                    try
                    {
                        File.Delete(this.FullName);
                    }
                    catch { }
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Runs when Dispose was never called, and it leaves the file in place.
        /// </summary>
        ~TemporaryFile() { this.Dispose(false); }
        #endregion
    }

    /// <summary>
    /// 一時ディレクトリ情報を保持するクラスです。
    /// </summary>
    public sealed class TemporaryDirectory : IDisposable
    {
        /// <summary>
        /// Set only for nested directories; it keeps the parent object reachable, and so not
        /// finalized, while this child is alive.
        /// </summary>
        private readonly TemporaryDirectory _parentTemporaryDirectory;

        /// <summary>
        /// 一時ディレクトリ名を返します。
        /// </summary>
        public string Name { get { return Path.GetFileName(this.FullName); } }
        /// <summary>
        /// 一時ディレクトリのフルパスを返します。
        /// </summary>
        public string FullName { get; private set; }
        /// <summary>
        /// 一時ディレクトリのベースとなるディレクトリパスを返します。
        /// </summary>
        public string BasePath { get; private set; }

        internal TemporaryDirectory(string path)
        {
            // BasePath is assigned inside the argument, before the directory is created.
            this.FullName = this.CreateUniqueTemporaryDirectory(this.BasePath = path);
        }

        internal TemporaryDirectory(TemporaryDirectory directory)
        {
            this._parentTemporaryDirectory = directory;
            this.FullName = this.CreateUniqueTemporaryDirectory(this.BasePath = directory.FullName);
        }

        /// <summary>
        /// This delete is not recursive, so it removes the folder only if it is empty, and any
        /// failure is ignored. It also runs after Dispose, when the folder is usually already gone.
        /// </summary>
        ~TemporaryDirectory()
        {
            try
            {
                Directory.Delete(this.FullName);
            }
            catch { }
        }

        private string CreateUniqueTemporaryDirectory(string path)
        {
            Func<IObservable<string>> createDirectory = 
                // MEMO: 
                // - FullName/BasePath are not available until return. So the return value is bound to return value.
                () => Observable.Start(() =>
                    {
                        // The name comes from the tick count at the moment the attempt runs, so
                        // each retry gets a fresh name; an existing folder raises IOException to
                        // force that retry.
                        var directoryPath = Path.Combine(path, Temporary.ComputeDirectoryName(DateTime.Now.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                        if (Directory.Exists(directoryPath)) throw new IOException(directoryPath + " already exists.");
                        return Directory.CreateDirectory(directoryPath).FullName;
                    });

            // Defer builds a new attempt for each subscription, Retry resubscribes on any
            // exception without a limit, and First blocks until a path comes back; a lasting error
            // such as denied access keeps it retrying.
            return Observable.Defer(createDirectory).Retry().First();
        }

        /// <summary>
        /// このディレクトリ情報から、新規に一時ディレクトリを作成して、そのディレクトリ情報を返します。
        /// </summary>
        /// <returns></returns>
        public TemporaryDirectory CreateTemporaryDirectory()
        {
            return new TemporaryDirectory(this);
        }

        /// <summary>
        /// このディレクトリに一時ファイルを作成します。
        /// </summary>
        /// <returns></returns>
        public TemporaryFile CreateTemporaryFile()
        {
            // CreateNew throws if a file with that tick name already exists, which triggers the
            // retry below with a newer tick count.
            Func<IObservable<FileStream>> createFile = () => Observable.Start(() => new FileStream(Path.Combine(FullName, DateTime.Now.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture)), FileMode.CreateNew));

            // The stream is closed at once, so an empty file stays on disk and only its name is
            // kept.
            using (var stream = Observable.Defer(createFile).Retry().First())
            {
                return new TemporaryFile(this, Path.GetFileName(stream.Name));
            }
        }

        #region IDisposable

        /// <summary>
        /// Deletes the folder with everything in it, including files and nested directories made
        /// from it, and ignores errors. For a root directory the entry in Temporary remains, and
        /// the next request for that base path creates a new directory because this one is gone.
        /// </summary>
        public void Dispose()
        { 
            try
            {
                Directory.Delete(this.FullName, true);
            }
            catch { }
        }

        #endregion
    }
}
