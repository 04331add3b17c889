/*
 * Pairs a FileItem value with a header string in one struct.
 */
namespace MultiFilesBasic
{
    struct FileItemWithHead
    {
        public FileItem fileItem;
        public string fileHead;
    }
}
