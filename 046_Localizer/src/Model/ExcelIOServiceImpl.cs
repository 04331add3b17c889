/*
 * Reads and writes string resources as Excel workbooks through ClosedXML, as one of the
 * IResourceIOService formats, with one lazily created shared instance. Export lays every language
 * out as a column beside a Key column on one worksheet. Import walks every worksheet, decides from
 * its header row whether it has a Key column, and builds one ResourceCollection per language
 * column. It then merges all sheets into a dictionary keyed by language tag. The HaveKeyList field
 * is overwritten by each imported sheet and copied to the import window's view model.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Markup;
using ClosedXML.Excel;
using ICSharpCode.Core;
using Localizer.ViewModel;

namespace Localizer.Model
{
    class ExcelIOServiceImpl : IResourceIOService
    {
        /// <summary>
        /// Created on first access and then reused, so every caller shares the one instance and its
        /// HaveKeyList state.
        /// </summary>
        private static ExcelIOServiceImpl instance;
        public static ExcelIOServiceImpl Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ExcelIOServiceImpl();
                }
                return instance;
            }
        }

        //Excel中特殊符号的转换
        private string ConvertToExcel(string input)
        {
            // Null passes through. A leading apostrophe is doubled, so 'abc is written as ''abc;
            // any other text is returned unchanged.
            if (input == null) return null;
            StringBuilder sb = new StringBuilder(input);
            //以‘开头会被认为Text类型
            if (input.StartsWith("'"))
            {
                sb.Insert(0, '\'');
            }
            return sb.ToString();
        }
        private string ConvertFromExcel(string input)
        {
            // Every line feed becomes CR LF, so "a\nb" returns "a\r\nb", the same line ending the
            // resx side produces.
            if (input == null) return null;
            //arg中，\n代表换行，\r代表回车
            //未经修改的Excel中，会自动将\r\n识别到\n
            return input.Replace("\n", "\r\n");
        }
        //是否有Key，默认有
        private bool HaveKeyList = true;
        /// <summary>
        /// Fails with a bare exception on a null or empty dictionary. It writes one worksheet named
        /// StringResources. Row 1 holds Key and then the language tags in dictionary order, and
        /// each later row holds one key with its value in each language's column. For example,
        /// en{a:x} and de{a:y, b:z} give the rows Key|en|de, a|x|y and b||z.
        /// </summary>
        public void Export(Dictionary<string, ResourceCollection> collections, string filePath)
        {
            if (collections == null || collections.Count == 0)
            {
                throw new Exception();
            }
            //keys为所有语言文件中的Key
            var keys = new HashSet<string>();
            // Takes the union of keys across all languages, so a key present in only one language
            // still gets a row. Row order follows the HashSet and is not sorted.
            foreach (var collection in collections)
            {
                foreach (var key in collection.Value.Resources.Keys)
                {
                    if (!keys.Contains(key))
                    {
                        keys.Add(key);
                    }
                }
            }
            using (XLWorkbook workbook = new XLWorkbook())
            {
                var sheet = workbook.AddWorksheet("StringResources");

                //第一行为Key标题及各语言
                var row = 1;
                var column = 1;
                sheet.Cell(row, column).SetDataType(XLDataType.Text);
                sheet.Cell(row, column).Value = "Key";
                column++;
                foreach (var collection in collections)
                {
                    sheet.Cell(row, column).SetDataType(XLDataType.Text);
                    sheet.Cell(row, column).Value = collection.Key;
                    column++;
                }

                //从第二行开始是具体资源，第一列是Key，其余列是具体资源
                row = 2;
                foreach (var key in keys)
                {
                    column = 1;
                    sheet.Cell(row, column).SetDataType(XLDataType.Text);
                    sheet.Cell(row, column).Value = ConvertToExcel(key);
                    column++;
                    // Columns follow the same dictionary order as the header. The counter advances
                    // even when a language lacks the key, so the missing value stays a blank cell
                    // under the right language.
                    foreach (var collection in collections)
                    {
                        if (collection.Value.Resources.ContainsKey(key))
                        {
                            sheet.Cell(row, column).SetDataType(XLDataType.Text);
                            sheet.Cell(row, column).Value = ConvertToExcel(collection.Value.Resources[key]);
                        }
                        //If a collection is missing the key, it should be empty line.
                        column++;
                    }
                    row++;
                }
                // The file is written only after every row is filled, so an exception earlier
                // leaves no file behind.
                workbook.SaveAs(filePath);
            }
        }
        /// <summary>
        /// A missing path fails with the localized FileNotExist message. A sheet with no used rows
        /// is skipped, so a workbook without data yields an empty dictionary.
        /// </summary>
        public Dictionary<string, ResourceCollection> Import(string filePath)
        {
            var fi = new FileInfo(filePath);
            if (!fi.Exists)
            {
                throw new Exception(String.Format(ResourceService.GetString("NcConfig.Localizer.FileNotExist"), filePath));
            }
            List<ResourceCollection> models = new List<ResourceCollection>();
            using (XLWorkbook workbook = new XLWorkbook(filePath))
            {
                foreach (IXLWorksheet sheet in workbook.Worksheets)
                {
                    //有多个sheet时
                    List<ResourceCollection> collections = new List<ResourceCollection>();

                    //首行"语言/Value"只有单个Cell，其余行没有Cell时(如空行）判断Cell.IsEmpty 抛异常
                    //获取第一行(第一行是语言行）的所有Cell
                    var row = sheet.RowsUsed().GetEnumerator();
                    // Only used rows are enumerated, so blank rows are skipped throughout, and the
                    // first used row is treated as the header.
                    if (row.MoveNext())
                    {
                        var cellEnumerator = row.Current.CellsUsed().GetEnumerator();
                        // A header with no used cell fails with LackKey. Otherwise the enumerator
                        // stays on the first used header cell, and both layouts below start from
                        // there.
                        if (!cellEnumerator.MoveNext())
                        {
                            throw new Exception(ResourceService.GetString("NcConfig.Localizer.LackKey"));
                        }
                        // Scans header cells from column 1 and skips empty ones. A cell reading
                        // key in any letter case selects the keyed layout and ends the scan. Any
                        // other cell selects the keyless layout but the scan goes on, so a later
                        // Key cell still wins.
                        for (int i = 1; i < row.Current.CellCount() + 1; i++)
                        {
                            var cell = row.Current.Cell(i);
                            if (cell.IsEmpty())
                            {
                                continue;
                            }
                            if (cell == null)
                            {
                                continue;
                            }
                            //Cell不为Key时，判定无Key行
                            if (!cell.CachedValue.ToString().Equals("key", StringComparison.OrdinalIgnoreCase))
                            {
                                //如果第一个Cell非空或不为Key时，设置无Key行
                                HaveKeyList = false;
                            }
                            else if (cell.CachedValue.ToString().Equals("key", StringComparison.OrdinalIgnoreCase))
                            {
                                //如果第一个Cell为Key，设置有Key行
                                HaveKeyList = true;
                                break;
                            }
                        }
                        // Each sheet overwrites this value, so with several sheets the view model
                        // ends with the last sheet's layout.
                        ImportFileWindowViewModel.Instance.HaveKeyList = HaveKeyList;

                        //有Key格式
                        if (HaveKeyList)
                        {
                            //更新
                            while (cellEnumerator.MoveNext())
                            {
                                // Every used header cell after the first one, which is taken to be
                                // Key, becomes an empty collection. It is tagged with the cell's
                                // text and its source points at that cell, for example Sheet1:B1.
                                var languageCell = cellEnumerator.Current;
                                string index = sheet.Name + ":" + languageCell.Address.ToString();
                                var emptyCollection = new ResourceCollection()
                                {
                                    LanguageTag = languageCell.Value.ToString(),
                                    Source = new Locator(FormatType.Excel, filePath, index)
                                };
                                collections.Add(emptyCollection);
                            }

                            //Key为第一列，且此sheet包含的列为语言行数
                            var resourceCollections = collections.ToArray();
                            // A header with Key but no language cell fails with LackLanguageTag.
                            var languageCount = resourceCollections.Count();
                            if (languageCount == 0)
                            {
                                throw new Exception(ResourceService.GetString("NcConfig.Localizer.LackLanguageTag"));
                            }

                            //遍历读取除了第一行的剩余行
                            while (row.MoveNext())
                            {
                                // Data rows come from the same row enumerator, so they start right
                                // after the header.
                                var currentRow = row.Current;
                                //非Key列均为Value
                                string key = currentRow.Cell(1).Value.ToString();
                                string value = null;

                                //Key缺失则该几行都缺失Key
                                if (string.IsNullOrEmpty(key))
                                {
                                    // A row without a key is skipped only when all its language
                                    // cells are empty too. Any value there fails with
                                    // PositionLackKey, naming the row's first cell, for example
                                    // Sheet1:A5.
                                    for (int i = 0; i < languageCount; i++)
                                    {
                                        var languageCluster = 2 + i;
                                        value = currentRow.Cell(languageCluster).Value.ToString();
                                        if (!string.IsNullOrEmpty(value))
                                        {
                                            string position = sheet.Name + ":" + currentRow.FirstCell().Address.ToString();
                                            throw new Exception(String.Format(ResourceService.GetString("NcConfig.Localizer.PositionLackKey"), position));
                                        }
                                    }
                                    continue;
                                }

                                // Values are read by position: collection i takes column 2 + i, so
                                // with en and de headers, en reads B and de reads C. The languages
                                // must therefore sit in consecutive columns right after column A.
                                // An empty cell stores null; a filled one has its line feeds
                                // widened by ConvertFromExcel.
                                for (int i = 0; i < languageCount; i++)
                                {
                                    //从第2列开始为各语言对目标语言字符串的翻译
                                    var languageColumn = 2 + i;
                                    //Value为空则详情索引对象的Value属性设为空(xlsx读为0）
                                    if (currentRow.Cell(languageColumn).IsEmpty())
                                    {
                                        value = null;
                                    }
                                    else
                                    {
                                        value = currentRow.Cell(languageColumn).Value.ToString();
                                        //转义
                                        value = ConvertFromExcel(value);
                                    }

                                    // A key repeated on a later row fails with
                                    // PositionKeyAlreadyExist, naming the row and the key. Every
                                    // language receives each key together, so the first language
                                    // already catches the repeat.
                                    if (resourceCollections[i].Resources.ContainsKey(key))
                                    {
                                        string position = sheet.Name + ":" + row.Current.FirstCell().Address.ToString();
                                        throw new Exception(String.Format(ResourceService.GetString("NcConfig.Localizer.PositionKeyAlreadyExist"), position, key));
                                    }
                                    resourceCollections[i].Resources.Add(key, value);
                                }
                            }
                            for (int i = 0; i < languageCount; i++)
                            {
                                models.Add(resourceCollections[i]);
                            }
                        }

                        //无Key格式
                        else
                        {                       
                            // Keyless layout: the do-while starts at the current first used header
                            // cell, so every used header cell, the first one included, becomes a
                            // language. Values are then read from column 1 + i.
                            do
                            {
                                var languageCell = cellEnumerator.Current;
                                string index = sheet.Name + ":" + languageCell.Address.ToString();
                                var emptyCollection = new ResourceCollection()
                                {
                                    LanguageTag = languageCell.Value.ToString(),
                                    Source = new Locator(FormatType.Excel, filePath, index)
                                };
                                collections.Add(emptyCollection);
                            }while (cellEnumerator.MoveNext());

                            //此sheet包含的列为语言行数
                            var resourceCollections = collections.ToArray();
                            var languageCount = resourceCollections.Count();
                            if (languageCount == 0)
                            {
                                throw new Exception(ResourceService.GetString("NcConfig.Localizer.LackLanguageTag"));
                            }

                            //遍历读取除了第一行的剩余行
                            int cnt = 0;
                            // Keys are data-row positions counted from 0 as strings, so the third
                            // used row after the header gets key 2. Blank rows do not take a
                            // number because only used rows are enumerated.
                            while (row.MoveNext())
                            {
                                var currentRow = row.Current;
                                //无Key时以行序号作为Key
                                string key = (cnt++).ToString();
                                string value = null;

                                for (int i = 0; i < languageCount; i++)
                                {
                                    var languageColumn = 1 + i;
                                    //Value为空则详情索引对象的Value属性设为空(xlsx读为0）
                                    if (currentRow.Cell(languageColumn).IsEmpty())
                                    {
                                        value = null;
                                    }
                                    else
                                    {
                                        value = currentRow.Cell(languageColumn).Value.ToString();
                                        //转义
                                        value = ConvertFromExcel(value);
                                    }
                                    resourceCollections[i].Resources.Add(key, value);
                                }
                            }
                            for (int i = 0; i < languageCount; i++)
                            {
                                models.Add(resourceCollections[i]);
                            }
                        }
                    }
                }
            }

            // Combines the collections of all sheets. A language tag that appears twice, in one
            // sheet or across sheets, fails with LanguageTagRepeat.
            var result = new Dictionary<string, ResourceCollection>();
            foreach (var collection in models)
            {
                if (result.ContainsKey(collection.LanguageTag))
                {
                    throw new Exception(ResourceService.GetString("NcConfig.Localizer.LanguageTagRepeat"));
                }
                result.Add(collection.LanguageTag, collection);
            }

            return result;
        }
    }
}
