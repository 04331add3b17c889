using System.Collections.Generic;

namespace Diagnosis
{
    /// <summary>One node of the auto-complete tree: a path segment and the segments that may follow it.</summary>
    public class CompleteEntity
    {
        public string Content { get; set; }

        public List<CompleteEntity> Items { get; } = new List<CompleteEntity>();

        /// <summary>The child whose segment is <paramref name="content"/>; null when there is none.</summary>
        public CompleteEntity FindItems(string content)
        {
            foreach (CompleteEntity item in Items)
            {
                if (item.Content == content)
                {
                    return item;
                }
            }
            return null;
        }

        public override string ToString()
        {
            return Content;
        }
    }
}
