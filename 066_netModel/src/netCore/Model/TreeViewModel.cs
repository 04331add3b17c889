/*
 * Generic tree node: nodes link through ParentId and Children, and OrginalObj carries the source
 * object of type T.
 */
using System;
using System.Collections.Generic;

namespace netCore.Model
{
    public class TreeViewModel<T>
    {
        public String TreeId { get; set; }
        public String TreeName { get; set; }
        public String ParentId { get; set; }
        public List<TreeViewModel<T>> Children { get; set; }
        public T OrginalObj { get; set; }
    }
}
