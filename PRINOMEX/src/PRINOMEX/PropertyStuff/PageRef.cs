using System;

namespace PRINOMEX.PropertyStuff
{
    /// <summary>
    /// A page of a chip by chip Guid and page number. Two references to the same page are equal,
    /// so a fresh reference finds the page or bag stored under another one.
    /// </summary>
    [Serializable]
    public class PageRef : IPageRef
    {
        private Guid _chipId;
        private int _pageNum;

        public PageRef(Guid chipId, int pageNum)
        {
            _chipId = chipId;
            _pageNum = pageNum;
        }

        public Guid ChipId
        {
            get { return _chipId; }
        }

        public int PageNum
        {
            get { return _pageNum; }
        }

        public override bool Equals(object obj)
        {
            IPageRef other = obj as IPageRef;
            return other != null && other.ChipId == _chipId && other.PageNum == _pageNum;
        }

        public override int GetHashCode()
        {
            return _chipId.GetHashCode() ^ _pageNum;
        }
    }
}
