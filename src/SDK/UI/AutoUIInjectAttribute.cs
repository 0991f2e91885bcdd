using System;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// Marks a member that AutoInjectUI fills from the view's children. The path is relative to
    /// the view ("BG/Exit"); with none the member's name is the path, and with true the member
    /// comes from the view's own object. For an array, '?' in the path stands for the index:
    /// ("Items/Item?", 1, 3) gives Items/Item1, Items/Item2 and Items/Item3; without '?' the index
    /// is appended: ("Tabbar/Help", 0, 2) gives Tabbar/Help0 and Tabbar/Help1.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class AutoUIInjectAttribute : Attribute
    {
        public const char IndexMark = '?';

        public string Path { get; private set; }
        public bool IsSelf { get; private set; }
        public int StartIndex { get; private set; }
        public int Count { get; private set; }

        public AutoUIInjectAttribute()
        {
        }

        public AutoUIInjectAttribute(bool isSelf)
        {
            IsSelf = isSelf;
        }

        public AutoUIInjectAttribute(string path)
        {
            Path = path;
        }

        public AutoUIInjectAttribute(string path, int startIndex, int count)
        {
            Path = path;
            StartIndex = startIndex;
            Count = count;
        }

        /// <summary>The path of the array's i-th element.</summary>
        public string GetPath(int i)
        {
            string index = (StartIndex + i).ToString();
            return Path.IndexOf(IndexMark) < 0 ? Path + index : Path.Replace(IndexMark.ToString(), index);
        }
    }
}
