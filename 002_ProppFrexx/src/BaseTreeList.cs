using DevExpress.XtraTreeList;

namespace ProppFrexx
{
    #region BaseTreeList
    public class BaseTreeList : TreeList
    {

        #region public methods
        public BaseTreeList()
        {

        }
        protected BaseTreeList(object ignore) : base(ignore)
        {
        }
        #endregion public methods
    }
    #endregion BaseTreeList
}
