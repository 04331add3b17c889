/*
 * Reads and writes one language's strings as a .resx file through ResXResourceWriter and
 * ResXResourceReader, as the resx form of IResourceIOService, with one lazily created shared
 * instance. The language tag is carried in the file name, not inside the file.
 */
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Text.RegularExpressions;
using ICSharpCode.Core;
using Microsoft.Win32.SafeHandles;
using Localizer.ViewModel;
using System;




namespace Localizer.Model
{
    class ResxIOServiceImpl : IResourceIOService
    {
        private static ResxIOServiceImpl instance;
        public static ResxIOServiceImpl Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ResxIOServiceImpl();
                }
                return instance;
            }
        }

        //Resx文件中的换行统一转为\r\n
        public string FormatCRLF(string input)
        {
            // Normalises line endings to CR LF. Existing CR LF pairs are collapsed first so they
            // are not doubled: "a\nb\r\nc" becomes "a\r\nb\r\nc". A null input throws.
            return input.Replace("\r\n", "\n").Replace("\n","\r\n");
        }
        /// <summary>
        /// Accepts a dictionary with at most one collection. Null fails with EmptyDataSource and
        /// two or more with a bare exception. The language tag plays no part in the output.
        /// </summary>
        public void Export(Dictionary<string, ResourceCollection> collections, string filePath)
        {
            if (collections == null)
            {
                throw new Exception(ResourceService.GetString("NcConfig.Localizer.EmptyDataSource"));
            }
            if (collections?.Count > 1)
            {
                throw new Exception();
            }
            var enumerator = collections.GetEnumerator();
            enumerator.MoveNext();
            var collection = enumerator.Current.Value;
            using (ResXResourceWriter writer = new ResXResourceWriter(filePath))
            {
                foreach (var res in collection.Resources)
                {
                    //Key为空时无法生成Resx
                    if(!string.IsNullOrEmpty(res.Key) && res.Value != null)
                    {
                        // Pairs with a null value are also left out, so those keys do not come
                        // back when the file is loaded again.
                        writer.AddResource(res.Key, res.Value);
                    }
                }
                writer.Generate();
            }
        }
        public Dictionary<string, ResourceCollection> Import(string filePath)
        {
            // Resx entries always carry keys, so the import window is told this before any check
            // can fail.
            ImportFileWindowViewModel.Instance.HaveKeyList = true;

            var fi = new FileInfo(filePath);
            if (!fi.Exists)
            {
                throw new System.IO.FileNotFoundException(filePath);
            }
            // The tag is the segment between the last two dots of the name:
            // StringResources.zh-CN.resx gives zh-CN. A name with only one dot, such as a.resx,
            // fails with LackLanguageTagInName.
            var reg = Regex.Match(fi.Name, @"\.([^\.]*)\.[^\.]+\z");
            if (!reg.Success)
            {
                throw new Exception(ResourceService.GetString("NcConfig.Localzier.LackLanguageTagInName"));
            }
            var languageTag = reg.Groups[1].Value;

            // Source keeps only the file name, not the full path, and has no index.
            var res = new ResourceCollection() { Source = new Locator(FormatType.Resx, fi.Name, null), LanguageTag = languageTag };
            using (var reader = new ResXResourceReader(fi.FullName))
            {
                foreach (System.Collections.DictionaryEntry resource in reader)
                {
                    // Resources that are not strings become null values; string values get their
                    // line endings normalised.
                    string value = resource.Value as string;
                    if (value != null)
                    {
                        value = FormatCRLF(value);
                    }
                    res.Resources.Add(resource.Key as string, value);
                }
            }
            return new Dictionary<string, ResourceCollection>() { {res.LanguageTag,res } };
        }
    }
}
