/*
 * Holds one language's string table: key-to-value pairs, the language tag, and a Locator recording
 * where the table was loaded from. Clone copies this data into a new object. Merge combines two
 * tables of the same language and refuses any key whose values disagree.
 */
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Localizer.Model
{
    public class ResourceCollection
    {
        public Dictionary<string, string> Resources { get; set; }
        public string LanguageTag { get; set; }
        public Locator Source { get; set; }

        public ResourceCollection()
        {
            Resources = new Dictionary<string, string>();
        }
        /// <summary>
        /// The copy has its own dictionary holding the same keys and values, so adding or removing
        /// entries in one collection does not affect the other.
        /// </summary>
        public ResourceCollection Clone()
        {
            var newCollection = new ResourceCollection();
            newCollection.Resources.Clear();
            foreach(var pair in this.Resources)
            {
                newCollection.Resources.Add(pair.Key, pair.Value);
            }
            newCollection.LanguageTag = this.LanguageTag;
            newCollection.Source = new Locator()
            {
                Path = this.Source.Path,
                Index = this.Source.Index,
                SourceType = this.Source.SourceType
            };
            return newCollection;
        }

        /// <summary>
        /// Fails with CannotMergeDifferentResource when the tags differ. A's pairs are copied
        /// first, then B's are added, and a key found in both passes only if the values are equal.
        /// For example, A{x:1} and B{x:1, y:2} give {x:1, y:2}, while B{x:2} throws KeyConflict.
        /// The result's Source stays the default Locator.
        /// </summary>
        public static ResourceCollection Merge(ResourceCollection collectionA, ResourceCollection collectionB)
        {
            ResourceCollection newCollection = new ResourceCollection();
            if (collectionA.LanguageTag != collectionB.LanguageTag)
            {
                throw new Exception(ResourceService.GetString("NcConfig.Localizer.CannotMergeDifferentResource"));
            }
            newCollection.LanguageTag = collectionA.LanguageTag;

            foreach (var res in collectionA.Resources)
            {
                //imported key must not duplicated
                if (newCollection.Resources.ContainsKey(res.Key) && newCollection.Resources[res.Key] != res.Value)
                {
                    throw new Exception(string.Format(ResourceService.GetString("NcConfig.Localizer.KeyConflict"), res.Key));
                }
                newCollection.Resources.Add(res.Key, res.Value);
            }
            foreach (var res in collectionB.Resources)
            {
                //selected resource and imported resource must not have conflict                
                if (newCollection.Resources.ContainsKey(res.Key) && newCollection.Resources[res.Key] != res.Value)
                {
                    throw new Exception(string.Format(ResourceService.GetString("NcConfig.Localizer.KeyConflict"), res.Key));
                }
                // The indexer, unlike Add, lets B repeat a key already taken from A when the value
                // is the same.
                newCollection.Resources[res.Key] = res.Value;
            }
            return newCollection;
        }
    }

}
