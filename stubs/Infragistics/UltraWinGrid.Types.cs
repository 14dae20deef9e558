// Stand-in for the Infragistics WinForms controls: grid enums, event args and delegates (Infragistics.Win.UltraWinGrid).
using System;
using System.ComponentModel;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// These enums carry only some of the members of the Infragistics enums of the same names;
    /// Activation there also has ActivateOnly, for one.
    /// </summary>
    public enum Activation { AllowEdit, NoEdit, Disabled }
    public enum ColumnStyle { Default, Edit, CheckBox, DropDown, DropDownList, EditButton, DropDownButton }
    public enum UltraGridAction { EnterEditMode, ExitEditMode, NextCellByTab, BelowCell }
    public enum AllowColMoving { Default, NotAllowed }
    public enum CellClickAction { Default, CellSelect, Edit }
    public enum FixedHeaderIndicator { Default, None, Button }
    public enum HeaderClickAction { Default, Select }
    public enum PosChanged { Moved }
    public enum AllowMultiCellOperation { Default, All }
    public enum HeaderPlacement { Default, FixedOnTop }
    public enum RowSelectorHeaderStyle { Default, SeparateElement }
    public enum RowSelectorNumberStyle { Default, RowIndex }
    public enum RowSizing { Default, Free }
    public enum Scrollbars { Default, Horizontal }
    public enum ScrollBounds { Default, ScrollToLastItem }
    public enum UpdateMode { Default, OnRowChangeOrLostFocus }
    public enum ViewStyle { Default, SingleBand }
    public enum ViewStyleBand { Default, OutlookGroupBy }

    public class CellEventArgs : EventArgs
    {
        public CellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; }
    }

    public class CancelableCellEventArgs : CancelEventArgs
    {
        public CancelableCellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; }
    }

    public class DoubleClickCellEventArgs : EventArgs
    {
        public DoubleClickCellEventArgs(UltraGridCell cell) { Cell = cell; }
        public UltraGridCell Cell { get; }
    }

    public class DoubleClickHeaderEventArgs : EventArgs
    {
        public DoubleClickHeaderEventArgs(ColumnHeader header) { Header = header; }
        public ColumnHeader Header { get; }
    }

    public class InitializeLayoutEventArgs : EventArgs
    {
        public InitializeLayoutEventArgs(UltraGridLayout layout) { Layout = layout; }
        public UltraGridLayout Layout { get; }
    }

    /// <summary>
    /// This is empty here; the Infragistics event args also tell, through Type, which kind of item
    /// the selection change was about.
    /// </summary>
    public class AfterSelectChangeEventArgs : EventArgs { }

    public class AfterColPosChangedEventArgs : EventArgs
    {
        public AfterColPosChangedEventArgs(PosChanged posChanged) { PosChanged = posChanged; }
        public PosChanged PosChanged { get; }
    }

    public class ColScrollRegionEventArgs : EventArgs { }

    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(UltraGridRow row) { Row = row; }
        public UltraGridRow Row { get; }
    }

    public delegate void InitializeLayoutEventHandler(object sender, InitializeLayoutEventArgs e);
    public delegate void AfterSelectChangeEventHandler(object sender, AfterSelectChangeEventArgs e);
    public delegate void DoubleClickCellEventHandler(object sender, DoubleClickCellEventArgs e);
    public delegate void DoubleClickHeaderEventHandler(object sender, DoubleClickHeaderEventArgs e);
    public delegate void CellEventHandler(object sender, CellEventArgs e);
    public delegate void CancelableCellEventHandler(object sender, CancelableCellEventArgs e);
    public delegate void AfterColPosChangedEventHandler(object sender, AfterColPosChangedEventArgs e);
    public delegate void ColScrollRegionEventHandler(object sender, ColScrollRegionEventArgs e);
    public delegate void RowEventHandler(object sender, RowEventArgs e);
}
