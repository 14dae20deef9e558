using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// 鼠标下压事件参数
    /// </summary>
    public class LayoutViewMouseDownEventArgs : EventArgs
    {
        /// <summary>
        /// 版式
        /// </summary>
        public ChildLayout layout = null;
        /// <summary>
        /// 版式小项
        /// </summary>
        public List<LayoutItemBase> items = new List<LayoutItemBase>();
        /// <summary>
        /// 是否是隐藏的版式项目
        /// </summary>
        public bool isHideItem = false;
    }
    /// <summary>
    /// 鼠标点击事件参数
    /// </summary>
    public class LayoutViewMouseClickEventArgs : EventArgs
    {
        /// <summary>
        /// 版式
        /// </summary>
        public ChildLayout layout = null;
        /// <summary>
        /// 版式小项
        /// </summary>
        public List<LayoutItemBase> items = new List<LayoutItemBase>();
        /// <summary>
        /// 是否是隐藏的版式项目
        /// </summary>
        public bool isHideItem = false;
    }
    /// <summary>
    /// 鼠标双击事件参数
    /// </summary>
    public class LayoutViewMouseDoubleClickEventArgs : EventArgs
    {
        /// <summary>
        /// 版式
        /// </summary>
        public ChildLayout layout = null;
        /// <summary>
        /// 版式小项
        /// </summary>
        public List<LayoutItemBase> items = new List<LayoutItemBase>();
        /// <summary>
        /// 是否是隐藏的版式项目
        /// </summary>
        public bool isHideItem = false;
    }
    /// <summary>
    /// 鼠标抬起事件参数
    /// </summary>
    public class LayoutViewMouseUpEventArgs : EventArgs
    {
        /// <summary>
        /// 版式
        /// </summary>
        public ChildLayout layout = null;
        /// <summary>
        /// 版式小项
        /// </summary>
        public List<LayoutItemBase> items = new List<LayoutItemBase>();
        /// <summary>
        /// 是否是隐藏的版式项目
        /// </summary>
        public bool isHideItem = false;
    }
    /// <summary>
    /// 鼠标移动事件参数
    /// </summary>
    public class LayoutViewMouseMoveEventArgs : EventArgs
    {
        /// <summary>
        /// 版式
        /// </summary>
        public ChildLayout layout = null;
        /// <summary>
        /// 版式小项
        /// </summary>
        public List<LayoutItemBase> items = new List<LayoutItemBase>();
        /// <summary>
        /// 是否是隐藏的版式项目
        /// </summary>
        public bool isHideItem = false;
    }

    /// <summary>
    /// 版式或版式小项属性检测事件参数
    /// </summary>
    public class LayoutOrItemPropertyCheckEventArgs : EventArgs
    {
        /// <summary>
        /// 检测是否成功
        /// </summary>
        public bool isRetOK = true;
    }
}
