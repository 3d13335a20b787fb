/*
 * Saves a file to local disk under a per-tenant folder and returns its absolute path; the other
 * operations throw NotImplementedException. SaveFile picks a store folder, either a fresh random
 * one under the tenant or the caller's path after checking it lies inside the tenant folder. It
 * then creates that folder, confines the file name to it and creates the file. Finally it writes
 * content from ByteData, FileData or Data, taking the first that is set.
 */
#pragma warning disable CS1591
using System;
using System.IO;
using System.Text.Json;
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Files.Enums;
using Resources = Ellano.Platform.Files.Resources;

namespace Ellano.Platform.Files.Providers
{
    internal partial class DefaultFileProvider : IFileProvider
    {
        public string AssemblyName { get { return typeof(DefaultFileProvider).FullName + "," + typeof(DefaultFileProvider).Assembly.GetName().Name; } }
        public string ProviderName { get { return typeof(DefaultFileProvider).Name; } }
        public string Description { get { return "Default"; } }
        public UniqueKey UniqueId { get { return Resources.FilesProviders.Default; } }
        public Stream DownloadFile(string data)
        {
            throw new NotImplementedException();
        }
        public string GetFile(Stream stream, FileType filetype, string filepath)
        {
            throw new NotImplementedException();
        }
        public Stream GetStream(string data)
        {
            throw new NotImplementedException();
        }
        public ActionResponse<Infos.File> SaveFile(ActionRequest request, Ellano.Platform.Files.Requests.File obj)
        {
            string store;
            string localpath;
            string path = "";
            if (string.IsNullOrEmpty(obj.FilePath))
            {
                // A new GUID folder per call keeps saves of the same name from overwriting each
                // other.
                store = "tenants/" + request.Identity.TenantId + "/" + System.Guid.NewGuid() + "/";
            }
            else
            {
                store = obj.FilePath;
                // Both paths are made absolute so ".." segments are resolved before comparing; a
                // store of "tenants/5/../6/" for tenant 5 fails the check.
                var _tenant = Path.GetFullPath("tenants/" + request.Identity.TenantId + "/");
                var _store = Path.GetFullPath(store);
                // The trailing separator stops "tenants/55/" from passing as a prefix match for
                // tenant "5".
                if (!Path.EndsInDirectorySeparator(_store))
                    _store += Path.DirectorySeparatorChar;
                if (!_store.StartsWith(_tenant, StringComparison.Ordinal))
                    throw new ArgumentException("The file path must refer to a location inside the tenant folder.", nameof(obj));
            }
            path = store + obj.FileName;
            var _path = Path.GetFullPath(store);
            if (!Directory.Exists(_path))
                Directory.CreateDirectory(_path);
            // The extension is the FileType text, so name "a" with type "b" becomes "a.b".
            localpath = Path.GetFullPath(Path.Combine(_path, obj.FileName + "." + obj.FileType));
            var _base = Path.EndsInDirectorySeparator(_path) ? _path : _path + Path.DirectorySeparatorChar;
            // A name containing ".." or a rooted path could resolve outside the store, so the
            // combined result is checked again.
            if (!localpath.StartsWith(_base, StringComparison.Ordinal))
                throw new ArgumentException("The file name must refer to a location inside the store folder.", nameof(obj));
            // An empty file is created even when no content source is set.
            bool exists = File.Exists(localpath);
            if (!exists)
            {
                FileStream fs = File.Create(localpath);
                fs.Close();
            }


            if (obj.ByteData != null)
            {
                string _str = obj.ByteData.ToString();
                // ByteData's text must be a JSON object of byte values; {"0":72,"1":105} yields
                // bytes 72, 105 in the dictionary's enumeration order.
                var _bytedata = System.Text.Json.JsonSerializer.Deserialize(_str, typeof(Dictionary<string, byte>), new JsonSerializerOptions { WriteIndented = true });
                var _values = ((Dictionary<string, byte>)_bytedata).Values;
                byte[] _content = new byte[_values.Count];
                _values.CopyTo(_content, 0);
                File.WriteAllBytes(localpath, _content);
            }
            else if (!string.IsNullOrEmpty(obj.FileData))
            {
                // Invalid base64 throws FormatException after the empty file already exists.
                byte[] content = Convert.FromBase64String(obj.FileData);
                File.WriteAllBytes(localpath, content);
            }
            else if (!string.IsNullOrEmpty(obj.Data))
            {
                File.WriteAllText(localpath, obj.Data);
            }

            // Ids are zero, and FilePath holds the absolute local path, not the relative store
            // path.
            var instance = new Infos.File
            {
                FileId = 0,
                FileName = obj.FileName,
                SourceFileId = 0,
                FileType = obj.FileType,
                FilePath = localpath
            };
            var response = new ActionResponse<Infos.File>();
            response.Result = instance;
            return response;
        }
    }
}
