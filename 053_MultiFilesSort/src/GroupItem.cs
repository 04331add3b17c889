/*
 * Holds one group of at most two frame images that share a common name, keeping their positions in
 * the file-name array. Callers fill it by calling AddFirstFile and then, optionally,
 * AddSecondFile, and a FilesNumber of zero marks a group with nothing to process.
 */
namespace MultiFilesSort
{
    public class GroupItem
    {
        int filesNumber; // 组内的帧图像个数，如果为0，说明无需处理
        int workArea; // 工作区
        string groupName; // 组名，也就是各帧图像都有的公共名称
        int[] fileIndex; // 组内各帧在文件名数组“fileNameArray_”里的下标索引

        public GroupItem()
        {
            Reset();
        }

        public bool IsEmpty()
        {
            return filesNumber == 0;
        }

        public void Reset()
        {
            groupName = "";
            filesNumber = 0;
            workArea = 0;
            // A new two-slot array is allocated instead of clearing the old one, so anyone still
            // holding the previous FileIndex array keeps its values.
            fileIndex = new int[2];
        }

        public void AddFirstFile(string groupName, int fileIndex)
        {
            this.groupName = groupName;
            this.fileIndex[0] = fileIndex;
            filesNumber = 1;
        }

        /// <summary>
        /// Expects AddFirstFile to have run first, because it sets neither the group name nor
        /// checks the count.
        /// </summary>
        public void AddSecondFile(int fileIndex)
        {
            this.fileIndex[1] = fileIndex;
            filesNumber = 2;
        }

        public GroupItem DeepCopy()
        {
            // The index array is cloned so that the copy's indices can change without affecting
            // this group.
            return new GroupItem()
            {
                groupName = this.groupName,
                filesNumber = this.filesNumber,
                workArea = this.workArea,
                fileIndex = (int[])this.fileIndex.Clone()
            };
        }


        public int FilesNumber
        {
            get { return filesNumber; }
        }

        public int WorkArea
        {
            get { return workArea; }
            set { workArea = value; }
        }

        public string GroupName
        {
            get { return groupName; }
        }

        public int[] FileIndex
        {
            get { return fileIndex; }
        }

    }
}
